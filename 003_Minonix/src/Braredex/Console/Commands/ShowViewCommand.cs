using Minonix.Client.Gui.Services;

namespace Braredex.Console.Commands
{
    /// <summary>
    /// Opens a view by name with the given data; the name shown in the console defaults to the
    /// view name.
    /// </summary>
    public class ShowViewCommand : ConsoleCommand
    {
        private readonly string _viewName;
        private readonly IValueObject _data;

        public ShowViewCommand(string viewName, IValueObject data = null, string name = null) : base(name ?? viewName)
        {
            _viewName = viewName;
            _data = data;
        }

        public override void Execute()
        {
            ViewManager.Instance.AddView(_viewName, _data);
        }
    }
}
