/*
 * Wraps one NewScriptModelLayoutContentView as its content and passes separator visibility, cell
 * setup and binding removal straight through to it.
 */
using Newtonsoft.Json.Linq;
using Xamarin.Forms;

namespace ProTrade
{
    public class ScriptModelLayout : ContentView
    {
        /// <summary>
        /// Set once in the constructor and never replaced, so every forwarding call reaches the
        /// same inner view.
        /// </summary>
        NewScriptModelLayoutContentView ScriptView;
        public ScriptModelLayout()
        {
            ScriptView = new NewScriptModelLayoutContentView();
            Content = ScriptView;
        }

        public void SetSeparatorVisiblity(bool isVisible)
        {
            ScriptView.SetSeparatorVisiblity(isVisible);
        }

        public void SetupCell(ScripModel scriptModel)
        {
            ScriptView.SetupCell(scriptModel);
        }

        public void removeBinding()
        {
            ScriptView.removeBinding();
        }
    }
}
