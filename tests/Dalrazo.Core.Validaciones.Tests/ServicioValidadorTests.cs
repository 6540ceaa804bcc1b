/*
 * Checks ServicioValidador on a struct model whose Total must equal the sum of Valores. A valid
 * value leads to its dependent /total being corrected, an invalid one stops there, and an unknown
 * path throws.
 */
namespace Dalrazo.Validaciones.Tests;

public class ServicioValidadorTests {
    [Fact]
    public void Valida_ValidaLaRutaYCorrigeSusDependientes() {
        ServicioValidador<Suma> servicio = new( [ new ValidadorDeValor(), new ValidadorDeTotal() ] );
        Suma suma = new() { Valores = [ 2, 3 ] };

        // Total starts at 0. The value 3 passes, and /total is reached through the dependent list
        // and set to 2 + 3 = 5.
        Assert.True( servicio.Valida( ref suma, "/valores/1" ) );
        Assert.Equal( 5, suma.Total );

        suma.Valores[0] = -1;
        // -1 fails and its validator cannot repair it, so false comes back and Total stays 5
        // rather than becoming 2.
        Assert.False( servicio.Valida( ref suma, "/valores/0" ) );
        Assert.Equal( 5, suma.Total );

        Assert.Throws<ArgumentException>( () => servicio.Valida( ref suma, "/otro" ) );
    }

    /// <summary>
    /// Because this is a struct, the ref parameters are what let AsignaValorValido's change to
    /// Total reach the caller's variable.
    /// </summary>
    public struct Suma {
        public int[] Valores { get; set; }
        public int Total { get; set; }
    }

    private class ValidadorDeValor : Validador<Suma> {
        public override string Ruta
            => "/valores/?";

        protected override IEnumerable<string> DameRutasDependientes( int[] p_indices )
            => [ "/total" ];

        protected override bool EsValorValido( Suma p_modelo, int[] p_indices )
            => p_modelo.Valores[p_indices[0]] >= 0;

        protected override bool AsignaValorValido( ref Suma p_modelo, int[] p_indices )
            => false;
    }

    private class ValidadorDeTotal : Validador<Suma> {
        public override string Ruta
            => "/total";

        protected override IEnumerable<string> DameRutasDependientes( int[] p_indices )
            => [];

        protected override bool EsValorValido( Suma p_modelo, int[] p_indices )
            => p_modelo.Total == p_modelo.Valores.Sum();

        protected override bool AsignaValorValido( ref Suma p_modelo, int[] p_indices ) {
            p_modelo.Total = p_modelo.Valores.Sum();
            return true;
        }
    }
}
