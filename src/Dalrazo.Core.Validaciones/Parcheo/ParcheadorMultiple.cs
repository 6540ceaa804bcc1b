/*
 * Fires when the first N operations, N being the number of triggers, are matched one to one by the
 * triggers in any order. Parchea pairs them greedily, hands the generator the model and those
 * operations reordered to trigger order, and returns the operations after the first N as the
 * remainder. With fewer than N operations, or when a trigger finds no unused match, it returns the
 * input unchanged with null patches.
 */
using Dalrazo.Jsons.Modelos;

namespace Dalrazo.Validaciones;

internal class ParcheadorMultiple<TModelo> : IParcheador {
    public ParcheadorMultiple( Func<TModelo, JsonPatchOperacion[], IEnumerable<JsonPatchOperacion>> p_generador, params Disparador[] p_disparadores ) {
        generador = p_generador;
        disparadores = p_disparadores;
    }

    public Operaciones Parchea( object p_modelo, ReadOnlySpan<JsonPatchOperacion> p_operaciones ) {
        if( p_operaciones.Length < this.disparadores.Length ) {
            return new( p_operaciones, null );
        }

        List<Disparador> disparadores = new( this.disparadores );
        int index = 0;
        bool[] usadas = new bool[this.disparadores.Length];
        ReadOnlySpan<JsonPatchOperacion> operaciones_iniciales = p_operaciones[..this.disparadores.Length];

        // Takes the first unmatched trigger and scans the N operations for an unused one it fires
        // on; a match removes the trigger and restarts at index 0, and reaching N without a match
        // ends the loop with triggers left. Example: triggers a, b over operations b, a: a skips
        // index 0 and takes 1, then b takes 0.
        while( disparadores.Any() && index < this.disparadores.Length ) {
            Disparador disparador = disparadores[0];
            if( usadas[index] == false && disparador.SeDisparaPor( operaciones_iniciales[index] ) ) {
                usadas[index] = true;
                disparadores.Remove( disparador );
                index = 0;
            }
            else {
                index += 1;
            }
        }

        if( disparadores.Any() ) {
            return new( p_operaciones, null );
        }

        ReadOnlySpan<JsonPatchOperacion> operaciones_restantes = p_operaciones[this.disparadores.Length..];
        JsonPatchOperacion[] operaciones_ordenadas = this.OrdenaOperaciones( operaciones_iniciales );
        JsonPatchOperacion[] parches = this.generador.Invoke( ( TModelo )p_modelo, operaciones_ordenadas ).ToArray();
        return new( operaciones_restantes, parches );
    }

    /// <summary>
    /// Puts each operation into the first still empty slot whose trigger it fires, so slot j holds
    /// the operation for trigger j.
    /// </summary>
    private JsonPatchOperacion[] OrdenaOperaciones( ReadOnlySpan<JsonPatchOperacion> p_operaciones ) {
        JsonPatchOperacion[] operaciones_ordenadas = new JsonPatchOperacion[p_operaciones.Length];

        for( int i = 0; i < p_operaciones.Length; i += 1 ) {
            JsonPatchOperacion operacion = p_operaciones[i];
            for( int j = 0; j < this.disparadores.Length; j += 1 ) {
                Disparador disparador = this.disparadores[j];
                if( operaciones_ordenadas[j] is null && disparador.SeDisparaPor( operacion ) ) {
                    operaciones_ordenadas[j] = operacion;
                    break;
                }
            }
        }

        return operaciones_ordenadas;
    }

    private readonly Func<TModelo, JsonPatchOperacion[], IEnumerable<JsonPatchOperacion>> generador;
    private readonly Disparador[] disparadores;
}
