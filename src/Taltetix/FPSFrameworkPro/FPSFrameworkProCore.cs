/*
 * Declares an empty class with no members or behavior.
 */
namespace Taltetix.FPSFrameworkPro {
    public class FPSFrameworkProCore {}
}
