// Stand-in for the Lean Localization asset (Lean.Localization): the scene's LeanLocalization holds
// the phrase table that GetTranslationText reads.
using System.Collections.Generic;
using UnityEngine;

namespace Lean.Localization
{
    public class LeanLocalization : MonoBehaviour
    {
        public Dictionary<string, string> Phrases = new Dictionary<string, string>();

        /// <summary>The text of the phrase in the scene's table, or null when it has none.</summary>
        public static string GetTranslationText(string name)
        {
            var table = FindObjectOfType<LeanLocalization>();
            return table != null && table.Phrases.TryGetValue(name, out var text) ? text : null;
        }
    }
}
