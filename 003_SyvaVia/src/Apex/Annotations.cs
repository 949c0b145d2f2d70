/*
 * Declares Annotations, an empty class with no members and no JSON mappings.
 */
namespace Apex
{

    public class Annotations
    {
    }
}
