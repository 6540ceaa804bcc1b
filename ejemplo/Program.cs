using Dalrazo.Jsons.Modelos;
using Dalrazo.Validaciones;

namespace Dalrazo.Ejemplo;

public static class Programa {
    public static void Main() {
        Pedido pedido = new() { Lineas = [ new() { Cantidad = 2, Precio = 1.5m }, new() { Cantidad = 1, Precio = 4m } ] };
        // Total is stored rather than derived, so it must be set here; left at 0, ValidadorDeTotal
        // would treat it as wrong.
        pedido.Total = pedido.CalculaTotal();
        Console.WriteLine( $"Pedido: {string.Join( ", ", pedido.Lineas.Select( l => $"{l.Cantidad} x {l.Precio}" ) )}, total {pedido.Total}" );

        // Parcheo: cada cambio de cantidad de una línea lanza el reemplazo del total.
        Parcheador<Pedido> parcheador = Parcheador.Para<Pedido>().Repite( p => p
            .Donde( Disparador.Replace( "/lineas/?/cantidad" ) )
            .Lanza( ( p_pedido, p_operacion ) => [ new() { Op = TipoDeOperacion.replace, Path = "/total", Value = TotalConCantidad( p_pedido, p_operacion ) } ] ) );
        // Only the second operation matches the trigger and the add to /notas is skipped, so one
        // replace of /total is expected. The patches are only returned, so pedido still has
        // quantity 1 afterwards.
        JsonPatchOperacion[] parches = parcheador.Parchea( pedido,
            new() { Op = TipoDeOperacion.add, Path = "/notas", Value = "urgente" },
            new() { Op = TipoDeOperacion.replace, Path = "/lineas/1/cantidad", Value = 3 } );
        foreach( JsonPatchOperacion parche in parches ) {
            Console.WriteLine( $"Parche: {parche.Op} {parche.Path} {parche.Value}" );
        }

        // Validación: la cantidad de la línea y, tras ella, el total que depende de ella.
        ServicioValidador<Pedido> servicio = new( [ new ValidadorDeCantidad(), new ValidadorDeTotal() ] );
        // The quantity is changed by hand because the patcher only reports operations. Total still
        // reads 7 here, so validating this path has to reach /total through the dependent-path
        // list.
        pedido.Lineas[1].Cantidad = 3;
        bool valido = servicio.Valida( ref pedido, "/lineas/1/cantidad" );
        Console.WriteLine( $"Valida /lineas/1/cantidad = 3: {valido}, total corregido {pedido.Total}" );
    }

    /// <summary>
    /// Derives the new total from the old one while the model still holds the old quantity. For
    /// /lineas/1/cantidad the split gives "", "lineas", "1", "cantidad", so the index is 1 and the
    /// result is 7 + (3 - 1) * 4 = 15. A path whose third segment is not a number makes int.Parse
    /// throw.
    /// </summary>
    private static decimal TotalConCantidad( Pedido p_pedido, JsonPatchOperacion p_operacion ) {
        Linea linea = p_pedido.Lineas[int.Parse( p_operacion.Path.Split( '/' )[2] )];
        return p_pedido.Total + ( Convert.ToInt32( p_operacion.Value ) - linea.Cantidad ) * linea.Precio;
    }
}

public class Pedido {
    public List<Linea> Lineas { get; set; } = [];
    public decimal Total { get; set; }

    public decimal CalculaTotal()
        => Lineas.Sum( l => l.Cantidad * l.Precio );
}

public class Linea {
    public int Cantidad { get; set; }
    public decimal Precio { get; set; }
}

public class ValidadorDeCantidad : Validador<Pedido> {
    public override string Ruta
        => "/lineas/?/cantidad";

    protected override IEnumerable<string> DameRutasDependientes( int[] p_indices )
        => [ "/total" ];

    protected override bool EsValorValido( Pedido p_modelo, int[] p_indices )
        => p_modelo.Lineas[p_indices[0]].Cantidad > 0;

    /// <summary>
    /// Returning false means a quantity of zero or less is not repaired; in the matching test the
    /// caller then gets false and the total is left unchanged.
    /// </summary>
    protected override bool AsignaValorValido( ref Pedido p_modelo, int[] p_indices )
        => false;
}

public class ValidadorDeTotal : Validador<Pedido> {
    public override string Ruta
        => "/total";

    protected override IEnumerable<string> DameRutasDependientes( int[] p_indices )
        => [];

    protected override bool EsValorValido( Pedido p_modelo, int[] p_indices )
        => p_modelo.Total == p_modelo.CalculaTotal();

    protected override bool AsignaValorValido( ref Pedido p_modelo, int[] p_indices ) {
        p_modelo.Total = p_modelo.CalculaTotal();
        return true;
    }
}
