/*
 * Looks only at the first operation: if the trigger fires on it, the generator receives the model
 * cast to TModelo and that operation, and the result is the rest of the span plus the generated
 * patches. On an empty span or a first operation that does not fire the trigger, it returns the
 * input span unchanged with null patches, which callers read as no match.
 */
using Dalrazo.Jsons.Modelos;

namespace Dalrazo.Validaciones;

internal class ParcheadorUnico<TModelo> : IParcheador {
    public ParcheadorUnico( Func<TModelo, JsonPatchOperacion, IEnumerable<JsonPatchOperacion>> p_generador, Disparador p_disparador ) {
        generador = p_generador;
        disparador = p_disparador;
    }

    public Operaciones Parchea( object p_modelo, ReadOnlySpan<JsonPatchOperacion> p_operaciones ) {
        if( p_operaciones.Length < 1 ) {
            return new( p_operaciones, null );
        }

        JsonPatchOperacion operacion = p_operaciones[0];
        JsonPatchOperacion[]? parches = null;
        if( this.disparador.SeDisparaPor( operacion ) ) {
            parches = [ .. this.generador.Invoke( ( TModelo )p_modelo, operacion ) ];
        }
        else {
            return new( p_operaciones, parches );
        }
        p_operaciones = p_operaciones[1..];

        return new( p_operaciones, parches );
    }

    private readonly Func<TModelo, JsonPatchOperacion, IEnumerable<JsonPatchOperacion>> generador;
    private readonly Disparador disparador;
}
