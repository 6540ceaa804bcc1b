/*
 * Entry point: Para returns a default creator, so recursion starts off.
 */
using Dalrazo.Jsons.Modelos;

namespace Dalrazo.Validaciones;

public class Parcheador {
    public static CreadorDeParcheador<TModelo> Para<TModelo>()
        => default;
}
