/*
 * Validates one location of a model and then its dependents: DameValidador normalises the route to
 * find the validator registered for it and extracts the numeric indices. The first check never
 * corrects; each dependent route the validator reports is then validated recursively with
 * correction enabled, and the first failure stops the walk with false.
 */
using System.Text.RegularExpressions;

namespace Dalrazo.Validaciones;

public class ServicioValidador<M> {
    public IEnumerable<IValidador<M>> Validadores { get; }

    public ServicioValidador( IEnumerable<IValidador<M>> p_validadores ) {
        Validadores = p_validadores;
    }

    public bool Valida( ref M p_modelo, string p_ruta ) {
        var (validador, indices) = DameValidador( p_ruta );
        return Valida( validador, ref p_modelo, indices, false );
    }

    private bool Valida( IValidador<M> p_validador, ref M p_modelo, int[] p_indices, bool p_corrige ) {
        if( p_validador.Valida( ref p_modelo, p_indices, p_corrige, out IEnumerable<string> rutas_dependientes ) == false ) {
            return false;
        }

        foreach( string ruta in rutas_dependientes ) {
            var (validador, indices) = DameValidador( ruta );
            if( Valida( validador, ref p_modelo, indices, true ) == false ) {
                return false;
            }
        }
        return true;
    }

    public (IValidador<M>, int[]) DameValidador( string p_ruta ) {
        // Each /digits segment becomes /?, e.g. /items/2/price looks up /items/?/price;
        // SingleOrDefault throws if two validators share that route.
        IValidador<M>? validador = Validadores.SingleOrDefault( v => v.Ruta.Equals( Regex.Replace( p_ruta, @"/\d+", "/?" ) ) );
        if( validador is null ) {
            throw new ArgumentException();
        }

        Regex regex = new( "/(?<Indice>\\d+)" );
        // Indices come out in path order, e.g. /a/1/b/23 gives [1, 23].
        int[] indices = [ .. regex.Matches( p_ruta ).Select( match => Convert.ToInt32( match.Groups[ "Indice" ].Value ) ) ];
        return (validador, indices);
    }
}
