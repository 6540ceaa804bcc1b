/*
 * Result of a patcher step: Restantes is the unconsumed part of the input and Parches the
 * generated operations; patchers signal no match by returning the input span itself as Restantes.
 */
using Dalrazo.Jsons.Modelos;

namespace Dalrazo.Validaciones;

public readonly ref struct Operaciones {
    public Operaciones( ReadOnlySpan<JsonPatchOperacion> restantes, JsonPatchOperacion[]? parches ) {
        Restantes = restantes;
        Parches = parches;
    }

    public ReadOnlySpan<JsonPatchOperacion> Restantes { get; }
    public JsonPatchOperacion[]? Parches { get; }

    public void Deconstruct( out ReadOnlySpan<JsonPatchOperacion> p_restantes, out JsonPatchOperacion[]? p_parches ) {
        p_restantes = this.Restantes;
        p_parches = this.Parches;
    }
}
