/*
 * Switches the app language by storing the chosen id in settings and then downloading that
 * language's archive through an action queue. A network loading indicator is shown before the
 * queue starts and is hidden once it completes. The loaded data is handed to the localization
 * manager.
 */
using Minonix.Client.Actions;
using Minonix.Client.Core;
using Minonix.Client.Utils.ActionQueue;
using SimpleJSON;
using Logger = Minonix.Utils.Logger.LogService;

namespace Minonix.Client.Common.Controllers
{
    public class ChangeLanguageCommand : strange.extensions.command.impl.Command
    {

        [Inject]
        public string LanguageId { get; set; }

        [Inject]
        public IApp App { get; set; }

        public override void Execute()
         {
             App.Settings.CurrentLanguage = LanguageId;

             var queue = new ActionQueue();
             // An id of "en" yields the localization endpoint followed by "lang_en.zip".
             string url = App.Endpoints.Localization.AbsoluteUri + "lang_" + LanguageId + ".zip";

             queue.Add(new LoadLanguageAction(url, App.Settings.LocalizationHash, OnLoadLocalization, OnLocalizationLoaded));

             NetworkLoading.Show();
             queue.Start(OnComplete);

         }

         private void OnComplete()
         {
             NetworkLoading.Hide();
         }

         private void OnLoadLocalization(float progress)
         {
         }

         private void OnLocalizationLoaded(object result)
         {
             // The loaded result is passed as a string, together with the same id that was stored
             // in settings.
             SmartLocalization.LanguageManager.Instance.ChangeLanguageWithData((string)result, LanguageId);
         }
    }
}
