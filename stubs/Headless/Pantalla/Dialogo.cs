// Stand-in for the Android AlertDialog that Xamarin.Forms' platform shows for DisplayAlert,
// DisplayActionSheet and DisplayPromptAsync: the open request and its answer.
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace SelteVex.Headless.Pantalla
{
    internal sealed class Dialogo
    {
        public Dialogo(Page pagina, AlertArguments alerta)
        {
            Pagina = pagina;
            Alerta = alerta;
        }

        public Dialogo(Page pagina, ActionSheetArguments acciones)
        {
            Pagina = pagina;
            Acciones = acciones;
        }

        public Dialogo(Page pagina, PromptArguments pregunta)
        {
            Pagina = pagina;
            Pregunta = pregunta;
            TextoPregunta = pregunta.InitialValue ?? "";
        }

        public Page Pagina { get; }
        public AlertArguments Alerta { get; }
        public ActionSheetArguments Acciones { get; }
        public PromptArguments Pregunta { get; }

        /// <summary>What is typed in a prompt's box so far.</summary>
        public string TextoPregunta { get; set; }

        /// <summary>The action sheet's choices: its buttons, then the destructive one.</summary>
        public string[] Opciones =>
            Acciones == null ? new string[0] :
            Acciones.Buttons.Concat(Acciones.Destruction == null ? Enumerable.Empty<string>() : new[] { Acciones.Destruction }).ToArray();

        /// <summary>The Log line shown when the dialog opens.</summary>
        public string LineaLog()
        {
            if (Alerta != null)
                return $"ALERT {Alerta.Title}: {Alerta.Message}";
            if (Acciones != null)
                return $"ACTIONSHEET {Acciones.Title}: {string.Join(" | ", Opciones)}";
            return $"PROMPT {Pregunta.Title}: {Pregunta.Message}";
        }
    }
}
