// Namespaces that the game files import but that hold nothing in this project.
namespace EduUtils
{
}

namespace EduUtils.Time
{
}

namespace EduUtils.Data
{
}

namespace EduUtils.Data.Interfaces
{
}

namespace EduUtils.SubSceneManager
{
}
