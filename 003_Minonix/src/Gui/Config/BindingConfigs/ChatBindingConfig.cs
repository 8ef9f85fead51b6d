using Core.Services;
using Gui.Views.Screens.Chat;
using Gui.Views.Screens.Chat.Commands;
using Minonix.Client.Gui.Config;
using Minonix.Client.Gui.Config.BindingConfigs;
using Network;
using Network.Chat;
using Network.Publisher;
using static Core.Services.Chat.ChatSignals;

namespace Gui.Config.BindingConfigs
{
    /// <summary>
    /// The chat: its client, the client's publisher and the chat service, its signals and the chat screen.
    /// </summary>
    public class ChatBindingConfig : IBindingConfig
    {
        private readonly GuiContext _context;

        public ChatBindingConfig(GuiContext context)
        {
            _context = context;
        }

        public void Bind()
        {
            _context.injectionBinder.Bind<IChatClient>().ToValue(ChatClient.Instance);
            _context.injectionBinder.Bind<INetworkPublisher>().ToValue(ChatClient.Instance.Publisher).ToName(PublisherType.ChatPublisher);
            _context.injectionBinder.Bind<IChatService>().To<ChatService>().ToSingleton();
            _context.injectionBinder.Bind<MessageRecievedSignal>().ToSingleton();
            _context.injectionBinder.Bind<OpenChatSignal>().ToSingleton();
            _context.commandBinder.Bind<InitializeChatSignal>().To<InitializeChatCommand>();
            _context.mediationBinder.Bind<ChatView>().To<ChatMediator>();
        }
    }
}
