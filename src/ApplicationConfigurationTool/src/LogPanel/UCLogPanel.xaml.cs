using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

namespace ApplicationConfigurationTool.src.LogPanel
{
    /// <summary>
    /// Interaction logic for UCLogPanel.xaml
    /// </summary>
    public partial class UCLogPanel : UserControl
    {
        /// <summary>
        /// Log panel that appends each message as a coloured run at the end of a rich text box and
        /// keeps the view scrolled to the newest entry.
        /// </summary>
        public UCLogPanel()
        {
            InitializeComponent();
        }
        

        #region ********PUBLIC METHODS**********
        /// <summary>
        /// Determines the log type [normal, warning, error, success] and add text in the corresponding color in the Log User Control
        /// </summary>
        /// <param name="msg"></param>
        public void AddMessage(string msg)
        {
            string color = "black";

            // Tags are checked in order, so a message holding both "[ERROR]" and "[WARNING]" is
            // shown red; a message with no tag stays black.
            if (msg.Contains("[ERROR]"))
                color = "red";
            else if (msg.Contains("[WARNING]"))
                color = "orange";
            else if (msg.Contains("[SUCCESS]"))
                color = "green";

            // The trailing carriage return starts each message on its own line, since addText
            // inserts at the very end of the document.
            addText(msg + "\r", color);
            // Moving the caret to the end before scrolling keeps the view on the newest message.
            rtbMessage.CaretPosition = rtbMessage.Document.ContentEnd;
            rtbMessage.ScrollToEnd();
        }

        /// <summary>
        /// Get all the messages logged in the Log User Control
        /// </summary>
        /// <returns></returns>
        public string GetMessage()
        {
            TextRange t = new TextRange(rtbMessage.Document.ContentStart, rtbMessage.Document.ContentEnd);
            return t.Text;
        }

        /// <summary>
        /// Clear the messages in the Log User Control
        /// </summary>
        public void Clear()
        {
            rtbMessage.Document.Blocks.Clear();
        }

        public void Copy()
        {
            rtbMessage.Copy();
        }        
        #endregion

        #region ********EVENTS METHODS**********

        /// <summary>
        /// Clear all the text logged in the Log User Control
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ctmDeleteClick(object sender, RoutedEventArgs e)
        {
            this.Clear();        
        }

        #endregion

        #region ********PRIVATE METHODS***********
        private void addText(String text, string color)
        {
            BrushConverter converter = new BrushConverter();

            // An empty range at ContentEnd makes the inserted text and its colour apply only to
            // the new message, not to earlier ones.
            TextRange tr = new TextRange(rtbMessage.Document.ContentEnd, rtbMessage.Document.ContentEnd);
            tr.Text = text;
            try
            {
                // Only the fixed colour names above reach this call; an unparsable name leaves the
                // text in the default colour instead of throwing.
                tr.ApplyPropertyValue(TextElement.ForegroundProperty, converter.ConvertFromString(color));
            }
            catch (FormatException) { }
        } 
        #endregion
    }
}
