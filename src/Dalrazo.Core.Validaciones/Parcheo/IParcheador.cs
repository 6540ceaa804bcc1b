/*
 * Untyped patcher contract; callers detect consumption by comparing the returned remainder with
 * the input span.
 */
using Dalrazo.Jsons.Modelos;

namespace Dalrazo.Validaciones;

internal interface IParcheador {
    Operaciones Parchea( object p_modelo, ReadOnlySpan<JsonPatchOperacion> p_operaciones );
}
