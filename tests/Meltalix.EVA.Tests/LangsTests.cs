/*
 * Checks that the EVA resource class exposes 59 string properties, that each resolves to non-empty
 * text, and that one known text matches exactly.
 */
using System.Linq;
using System.Reflection;
using Xunit;

namespace Meltalix.EVA.Tests
{
    public class LangsTests
    {
        [Fact]
        public void EveryEvaString_ComesFromResx()
        {
            // Only string-typed properties are kept, so a ResourceManager or culture property like
            // those in a generated resource class is not counted.
            PropertyInfo[] texts = typeof(Langs.EVA).GetProperties(BindingFlags.Public | BindingFlags.Static)
                .Where(p => p.PropertyType == typeof(string)).ToArray();

            Assert.Equal(59, texts.Length);
            // p.Name is the failure message, so a failing check names the empty property.
            Assert.All(texts, p => Assert.False(string.IsNullOrEmpty((string)p.GetValue(null)), p.Name));
            Assert.Equal("Zakończono wysłkę danych firmy: [{0}],postęp [{1}].", Langs.EVA.ZakonczonoWysylkeDanychFirmy);
        }
    }
}
