/*
 * Runs its inner patcher repeatedly until no operations remain, concatenating the patches of each
 * step.
 */
using Dalrazo.Jsons.Modelos;

namespace Dalrazo.Validaciones;

public enum OpcionesParcheadorRepetible { IgnoraOperacionesSinParcheador, }

internal class ParcheadorRepetible : IParcheador {
    public ParcheadorRepetible( IParcheador p_parcheador, OpcionesParcheadorRepetible p_opciones ) {
        parcheador = p_parcheador;
        opciones = p_opciones;
    }

    public ParcheadorRepetible( IParcheador p_parcheador )
        : this( p_parcheador, OpcionesParcheadorRepetible.IgnoraOperacionesSinParcheador ) { }

    public Operaciones Parchea( object p_modelo, ReadOnlySpan<Jsons.Modelos.JsonPatchOperacion> p_operaciones ) {
        ReadOnlySpan<JsonPatchOperacion> restantes = p_operaciones;
        IEnumerable<JsonPatchOperacion> parches = [];
        while( restantes.IsEmpty == false ) {
            var (restantes_iteracion, parches_iteracion) = parcheador.Parchea( p_modelo, restantes );

            // No consumption: with IgnoraOperacionesSinParcheador, the only option and the
            // default, the first operation is dropped without patches and the loop goes on; any
            // other value stops the loop. Example: a child matching A and C on [A, B, C] yields
            // A's patches then C's, B is skipped, and the remainder is empty.
            if( restantes_iteracion == restantes ) {
                if( opciones == OpcionesParcheadorRepetible.IgnoraOperacionesSinParcheador ) {
                    restantes_iteracion = restantes_iteracion.Slice( 1 );
                }
                else {
                    break;
                }
            }
            else {
                parches = parches.Concat( parches_iteracion! );
            }
            restantes = restantes_iteracion;
        }
        // Patches come back as an array, possibly empty, even when nothing was consumed.
        return new( restantes, [ .. parches ] );
    }

    private readonly IParcheador parcheador;
    private readonly OpcionesParcheadorRepetible opciones;
}
