/*
 * Feeds the patches produced by its inner patcher back into itself, so patches that fire other
 * rules yield further patches. When the inner patcher consumes nothing, its result passes through
 * unchanged; otherwise the remainder is that of the first call.
 */
using Dalrazo.Jsons.Modelos;

namespace Dalrazo.Validaciones;

internal class ParcheadorRecursivo : IParcheador {
    public ParcheadorRecursivo( IParcheador p_parcheador )
        => parcheador = p_parcheador;

    public Operaciones Parchea( object p_modelo, ReadOnlySpan<Jsons.Modelos.JsonPatchOperacion> p_operaciones ) {
        var (restantes, parches) = parcheador.Parchea( p_modelo, p_operaciones );
        switch( restantes == p_operaciones ) {
            case true: return new( restantes, parches );
            default: {
                // Example: rules replace /a gives replace /b and replace /b gives replace /c,
                // applied to [replace /a], give [replace /b, replace /c].
                var (restantes_generados, parches_generados) = Parchea( p_modelo, parches );
                if( restantes_generados != parches ) {
                    parches = [ .. parches!, .. parches_generados! ];
                }
                return new( restantes, parches );
            }
        }
    }

    private readonly IParcheador parcheador;
}
