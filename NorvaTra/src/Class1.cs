/*
 * Declares an empty public class in the NorvaTra namespace, with no members.
 */
namespace NorvaTra
{
    public class Class1
    {
    }
}
