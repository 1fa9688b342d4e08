// Stand-in for Beebyte Obfuscator's [Skip] attribute: marks a type the obfuscator leaves alone; no effect here.
namespace Beebyte.Obfuscator
{
    [System.AttributeUsage(System.AttributeTargets.All)]
    public class SkipAttribute : System.Attribute
    {
    }
}
