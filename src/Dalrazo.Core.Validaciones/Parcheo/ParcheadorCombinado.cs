/*
 * Tries its children in order on the same operations and returns the result of the first one whose
 * remainder differs from the input span; if none consumes anything, it returns the input unchanged
 * with no patches.
 */
namespace Dalrazo.Validaciones;

internal class ParcheadorCombinado : IParcheador {
    public ParcheadorCombinado( params IParcheador[] p_parcheadores )
        => parcheadores = p_parcheadores;

    public Operaciones Parchea( object p_modelo, ReadOnlySpan<Jsons.Modelos.JsonPatchOperacion> p_operaciones ) {
        foreach( IParcheador parcheador in parcheadores ) {
            Operaciones resultado = parcheador.Parchea( p_modelo, p_operaciones );
            if( resultado.Restantes != p_operaciones ) {
                return resultado;
            }
        }
        return new( p_operaciones, null );
    }

    private readonly IParcheador[] parcheadores;
}
