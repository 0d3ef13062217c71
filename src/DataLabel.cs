/*
 * Holds a piece of text and its colour as one mutable pair; the parameterless constructor gives
 * empty text in black, and the other stores both values as given.
 */
using System.Drawing;

namespace Melmedex.TurboSystem.VistaGuiTools
{
    public class DataLabel
    {
        private string _text;
        private Color _textColor;

        #region Properties
        public string Text { get { return _text; } set { _text = value; } }
        public Color TextColor { get { return _textColor; } set { _textColor = value; } }
        #endregion 

        public DataLabel()
        {
            _text = "";
            _textColor = Color.Black;
        }

        public DataLabel(string text, Color textColor)
        {
            _text = text;
            _textColor = textColor;
        }
    }
}
