/*
 * Base validator: the dependent routes are always computed first, then the value is checked, and
 * only when it is invalid and correction is allowed does it assign a valid value, whose success
 * becomes the result.
 */
namespace Dalrazo.Validaciones;

public abstract class Validador<M> : IValidador<M> {
    public abstract string Ruta { get; }

    protected abstract IEnumerable<string> DameRutasDependientes( int[] p_indices );
    protected abstract bool EsValorValido( M p_modelo, int[] p_indices );
    protected abstract bool AsignaValorValido( ref M p_modelo, int[] p_indices );

    public bool Valida( ref M p_modelo, int[] p_indices, bool p_corrige, out IEnumerable<string> p_rutasDependientes ) {
        p_rutasDependientes = DameRutasDependientes( p_indices );

        if( EsValorValido( p_modelo, p_indices ) ) { return true; }
        if( p_corrige == false ) { return false; }
        return AsignaValorValido( ref p_modelo, p_indices );
    }
}
