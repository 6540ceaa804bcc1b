/*
 * Typed handle over an IParcheador: Parchea runs it, drops the unconsumed operations and returns
 * the patches, or an empty array when the result carries none.
 */
using Dalrazo.Jsons.Modelos;

namespace Dalrazo.Validaciones;

public struct Parcheador<TModelo> {
    internal Parcheador( IParcheador p_parcheador )
        => Instancia = p_parcheador;


    public JsonPatchOperacion[] Parchea( TModelo p_modelo, params JsonPatchOperacion[] p_operaciones ) {
        var (_, parches) = Instancia.Parchea( p_modelo!, p_operaciones );
        return parches ?? [];
    }

    internal IParcheador Instancia { get; private set; }
}
