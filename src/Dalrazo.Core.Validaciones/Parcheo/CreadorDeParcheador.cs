/*
 * Provides a fluent builder for patchers: Parcheador.Para starts a creator with the recursion flag
 * off, Recursivo returns one with it on, and every builder passes the flag on to the builders it
 * creates. Donde leads to a single-trigger builder, whose Y turns it into a multi-trigger builder;
 * Combina leads to a builder that collects child patchers. Every method that returns a Parcheador
 * wraps the built IParcheador in ParcheadorRecursivo when the flag is true. Lambda overloads build
 * their child from a fresh creator with the flag off, so the flag applies only to the outermost
 * patcher.
 */
using Dalrazo.Jsons.Modelos;

namespace Dalrazo.Validaciones;

public struct CreadorDeParcheador<TModelo> {
    public CreadorDeParcheador( bool p_recursivo ) {
        recursivo = p_recursivo;
    }

    public CreadorDeParcheadorUnico<TModelo> Donde( Disparador p_disparador )
        => new( p_disparador, recursivo );

    public CreadorDeParcheadorCombinado<TModelo> Combina( Parcheador<TModelo> p_parcheador )
        => new( [ p_parcheador.Instancia ], recursivo );

    /// <summary>
    /// Builds the combination in one step; children are tried in the given order, so an earlier
    /// child that consumes operations hides the later ones.
    /// </summary>
    public Parcheador<TModelo> Combina( params Parcheador<TModelo>[] p_parcheadores ) {
        IParcheador parcheador = new ParcheadorCombinado( [ .. p_parcheadores.Select( p => p.Instancia ) ] );
        return new(
            recursivo is false
            ? parcheador
            : new ParcheadorRecursivo( parcheador )
        );
    }

    /// <summary>
    /// The lambda receives Parcheador.Para, a default creator with the flag off, so the child built
    /// here is recursive only if the lambda calls Recursivo itself.
    /// </summary>
    public CreadorDeParcheadorCombinado<TModelo> Combina( Func<CreadorDeParcheador<TModelo>, Parcheador<TModelo>> p_func )
        => new( [ p_func( Parcheador.Para<TModelo>() ).Instancia ], recursivo );

    /// <summary>
    /// Uses ParcheadorRepetible's default option, so operations that the child does not consume are
    /// skipped instead of ending the run.
    /// </summary>
    public Parcheador<TModelo> Repite( Parcheador<TModelo> p_parcheador ) {
        IParcheador parcheador = new ParcheadorRepetible( p_parcheador.Instancia );
        return new(
            recursivo is false
            ? parcheador
            : new ParcheadorRecursivo( parcheador )
        );
    }

    public Parcheador<TModelo> Repite( Func<CreadorDeParcheador<TModelo>, Parcheador<TModelo>> p_func ) {
        IParcheador parcheador = new ParcheadorRepetible( p_func( Parcheador.Para<TModelo>() ).Instancia );
        return new(
            recursivo is false
            ? parcheador
            : new ParcheadorRecursivo( parcheador )
        );
    }

    public CreadorDeParcheador<TModelo> Recursivo()
        => new( true );

    private readonly bool recursivo;
}

public struct CreadorDeParcheadorUnico<TModelo> {
    internal CreadorDeParcheadorUnico( Disparador p_disparador, bool p_recursivo ) {
        disparador = p_disparador;
        recursivo = p_recursivo;
    }

    /// <summary>
    /// A second trigger switches to the multi-trigger builder with this trigger first; the order of
    /// the triggers fixes the order of the array the generator receives.
    /// </summary>
    public CreadorDeParcheadorMultiple<TModelo> Y( Disparador p_disparador )
        => new( [ disparador, p_disparador ], recursivo );

    /// <summary>
    /// The generator receives the model and the one operation that fired the trigger, and returns
    /// the patch operations to emit.
    /// </summary>
    public Parcheador<TModelo> Lanza( Func<TModelo, JsonPatchOperacion, IEnumerable<JsonPatchOperacion>> p_generador ) {
        IParcheador parcheador = new ParcheadorUnico<TModelo>( p_generador, disparador );
        return new(
            recursivo is false
            ? parcheador
            : new ParcheadorRecursivo( parcheador )
        );
    }

    private readonly Disparador disparador;
    private readonly bool recursivo;
}

public struct CreadorDeParcheadorCombinado<TModelo> {
    internal CreadorDeParcheadorCombinado( IEnumerable<IParcheador> p_parcheadores, bool p_recursivo ) {
        parcheadores = p_parcheadores;
        recursivo = p_recursivo;
    }

    /// <summary>
    /// Builds a new collection with the child appended; the builder it is called on keeps its own
    /// list.
    /// </summary>
    public CreadorDeParcheadorCombinado<TModelo> Y( Parcheador<TModelo> p_parcheador )
        => new( [ .. parcheadores, p_parcheador.Instancia ], recursivo );

    public CreadorDeParcheadorCombinado<TModelo> Y( Func<CreadorDeParcheador<TModelo>, Parcheador<TModelo>> p_func )
        => new( [ .. parcheadores, p_func( Parcheador.Para<TModelo>() ).Instancia ], recursivo );

    /// <summary>
    /// Appends the last child and finishes; children run in the order they were added.
    /// </summary>
    public Parcheador<TModelo> Con( Parcheador<TModelo> p_parcheador ) {
        IParcheador parcheador = new ParcheadorCombinado( [ .. parcheadores, p_parcheador.Instancia ] );
        return new(
            recursivo is false
            ? parcheador
            : new ParcheadorRecursivo( parcheador )
        );
    }

    public Parcheador<TModelo> Con( Func<CreadorDeParcheador<TModelo>, Parcheador<TModelo>> p_func ) {
        IParcheador parcheador = new ParcheadorCombinado( [ .. parcheadores, p_func( Parcheador.Para<TModelo>() ).Instancia ] );
        return new(
            recursivo is false
            ? parcheador
            : new ParcheadorRecursivo( parcheador )
        );
    }

    private readonly IEnumerable<IParcheador> parcheadores;
    private readonly bool recursivo;
}

public struct CreadorDeParcheadorMultiple<TModelo> {
    internal CreadorDeParcheadorMultiple( IEnumerable<Disparador> p_disparadores, bool p_recursivo ) {
        disparadores = p_disparadores;
        recursivo = p_recursivo;
    }

    public CreadorDeParcheadorMultiple<TModelo> Y( Disparador p_disparador )
        => new( [ .. disparadores, p_disparador ], recursivo );

    /// <summary>
    /// The generator gets the matched operations in trigger order, e.g. triggers Replace /a then
    /// Replace /b, applied to operations replace /b, replace /a, receive [replace /a, replace /b].
    /// </summary>
    public Parcheador<TModelo> Lanzan( Func<TModelo, JsonPatchOperacion[], IEnumerable<JsonPatchOperacion>> p_generador ) {
        IParcheador parcheador = new ParcheadorMultiple<TModelo>( p_generador, [ .. disparadores ] );
        return new(
            recursivo is false
            ? parcheador
            : new ParcheadorRecursivo( parcheador )
        );
    }

    private readonly IEnumerable<Disparador> disparadores;
    private readonly bool recursivo;
}
