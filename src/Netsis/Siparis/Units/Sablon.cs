/*
 * Sealed class whose static constructor calls an empty initialization method.
 */
namespace Netsis.Siparis.Units {
public sealed class Sablon {
    static Sablon() { EnsureInitialized(); }
    public static void EnsureInitialized() { }
}
}
