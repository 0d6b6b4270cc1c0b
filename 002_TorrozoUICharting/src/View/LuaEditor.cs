/*
 * A multi-line formula box that accepts tabs and offers Ctrl+Space completion. The host supplies
 * candidate words through SetHotWords, and the key handler replaces the partial word at the caret
 * with the first match.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace Torrozo.UI.Charting.View
{
    /// <summary>
    /// The text editor of a virtual device's formula. Ctrl+Space completes the name before the
    /// caret with the first hot word (a channel of the source) that starts with it.
    /// </summary>
    public class LuaEditor : TextBox
    {
        private List<string> _hotWords = new List<string>();

        public LuaEditor()
        {
            AcceptsReturn = true;
            AcceptsTab = true;
            FontFamily = new FontFamily("Consolas");
            HorizontalScrollBarVisibility = ScrollBarVisibility.Auto;
            VerticalScrollBarVisibility = ScrollBarVisibility.Auto;
        }

        public void SetHotWords(List<string> hotWords)
        {
            _hotWords = hotWords;
        }

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            if (e.Key == Key.Space && Keyboard.Modifiers == ModifierKeys.Control)
            {
                int start = CaretIndex;
                // Walks left over letters, digits, dots and underscores. For "x = PM.Ch" with the
                // caret at the end, start stops at index 4 and the prefix is "PM.Ch".
                while (start > 0 && (char.IsLetterOrDigit(Text[start - 1]) || Text[start - 1] == '.' || Text[start - 1] == '_'))
                    start--;
                string prefix = Text.Substring(start, CaretIndex - start);
                // StartsWith here is case-sensitive, and an empty prefix matches the first hot
                // word.
                string word = _hotWords.FirstOrDefault(w => w.StartsWith(prefix));
                if (word != null)
                {
                    Select(start, prefix.Length);
                    SelectedText = word;
                    CaretIndex = start + word.Length;
                }
                // The key is consumed even without a match, so no space is typed.
                e.Handled = true;
                return;
            }
            base.OnPreviewKeyDown(e);
        }
    }
}
