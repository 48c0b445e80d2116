/*
 * Restricts a WPF TextBox to digits and control characters: typed text is checked in
 * OnPreviewTextInput and pasted text in the pasting handler, both through the same character test.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Talrelia.SystemManager.HandsetManager.View.Controls
{
    public class NumericTextBox : TextBox
    {
        public NumericTextBox()
        {
         
            DataObject.AddPastingHandler(this, new DataObjectPastingEventHandler(PastingHandler));
        }

        public void PastingHandler(object sender, DataObjectPastingEventArgs e)
        {
            if (e.DataObject.GetDataPresent(typeof(String)))
            {
                    String input = (String)e.DataObject.GetData(typeof(String));
                    if (!TextBoxInput(input))
                        e.CancelCommand();
                }
                else
                    e.CancelCommand();
        }

        protected override void OnPreviewTextInput(TextCompositionEventArgs e)
        {
            base.OnPreviewTextInput(e);
            e.Handled = !TextBoxInput(e.Text);
        }

        private bool TextBoxInput(string input)
        {
            // Empty input passes, since TrueForAll holds when there are no characters; input such
            // as "12a" fails on 'a', so the whole input is rejected rather than trimmed.
            return Array.TrueForAll(input.ToCharArray(), c => Char.IsDigit(c) || Char.IsControl(c)); 
        }
    }
}
