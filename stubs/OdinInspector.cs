// Stand-in for the Odin Inspector editor extension (Sirenix.OdinInspector): only its ReadOnly marker attribute.
namespace Sirenix.OdinInspector
{
    // Marks a field as shown read-only in the inspector; it has no effect at run time.
    public class ReadOnlyAttribute : System.Attribute
    {
    }
}
