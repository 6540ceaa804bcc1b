/*
 * Wraps a single item in a one-element sequence as an extension method.
 */
namespace Dalrazo.Validaciones;

internal static class ExtensionesDeIEnumerable {
    public static IEnumerable<T> Yield<T>( this T p_item )
        => [ p_item ];
}
