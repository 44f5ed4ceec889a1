// Stand-in for TextMeshPro (TMPro): the files import the namespace but use none of its types.
namespace TMPro
{
}
