// Stand-in for Unity's UI package (UnityEngine.UI): the files import the namespace but use none of its types.
namespace UnityEngine.UI
{
}
