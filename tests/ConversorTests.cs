/*
 * Checks Conversor's chord handling in key C: chord names become numbered tokens, tokens go back
 * to chord names at given columns, and keys are stepped a semitone up or down.
 */
using System.Collections.Generic;
using Xunit;

namespace Doc2MyChords.Tests
{
    public class ConversorTests
    {
        [Fact]
        public void ChordsBecomeTokensWithNumbersInParentheses()
        {
            Conversor conversor = new Conversor("C");

            // With C as 1, C# is 2, D is 3, G♭ counts as F# at 7 and Bb at 11; the number in a
            // suffix moves into parentheses.
            Assert.Equal("$11$(7M)  $2$m(13)  $3$sus(4)  $7$(9)",
                conversor.ColocaNotaEAcordePadraoPrograma("Bb7M  C#m13  Dsus4  G♭9"));
        }

        [Fact]
        public void GetCifraLaysChordsOutAtTheirColumnsAndReadsTokensBack()
        {
            Conversor conversor = new Conversor("C");
            List<Cifra> cifras = new List<Cifra>
            {
                new Cifra { acorde = "$8$", posicao = 0 },
                new Cifra { acorde = "$6$(7)", posicao = 5 },
                new Cifra { acorde = "$1$m", posicao = 12 },
            };

            Assert.Equal("G    F(7)   Cm", conversor.GetCifra(cifras));
        }

        [Fact]
        public void NeighbourKeysOfAFlatKeyAndOfAnUnknownKey()
        {
            Conversor flat = new Conversor("Eb");
            Assert.Equal("E", flat.ProximoTom());
            Assert.Equal("D", flat.TomAnterior());

            // A key that is not recognised, such as H, still gives A# and G#.
            Conversor unknown = new Conversor("H");
            Assert.Equal("A#", unknown.ProximoTom());
            Assert.Equal("G#", unknown.TomAnterior());
        }
    }
}
