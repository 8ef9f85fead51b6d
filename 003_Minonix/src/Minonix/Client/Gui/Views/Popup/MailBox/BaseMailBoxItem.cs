/*
 * Base for pooled mailbox list items: Initialize stores the MailBoxVo, and subclasses report their
 * CurrentIndex through OnClickItem, which they null-check before dispatch.
 */
using Minonix.Client.Gui.Widgets.tk2d.ScrollView;
using strange.extensions.signal.impl;

namespace Minonix.Client.Gui.Views.Popup.MailBox {
    public abstract class BaseMailBoxItem : BaseScrollViewPoolItem<MailBoxVo> {
        public Signal<int> OnClickItem;

        public virtual bool IsSended { get; set; }
        public virtual MailBoxVo MailBoxVo { get; set; }


        public override void Initialize(MailBoxVo dataVo) {
            MailBoxVo = dataVo;
        }
    }
}
