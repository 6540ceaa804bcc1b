/*
 * Ruta must use /? where indices go to be found by the service.
 */
namespace Dalrazo.Validaciones;

public interface IValidador<M> {
    string Ruta { get; }
    bool Valida( ref M p_modelo, int[] p_indices, bool p_corrige, out IEnumerable<string> p_rutasDependientes );
}
