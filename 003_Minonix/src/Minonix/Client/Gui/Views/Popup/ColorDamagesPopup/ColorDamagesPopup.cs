/*
 * Defines an empty value object and a popup that closes on its exit button and raises OnInit each
 * time Init runs. The exit handler is attached in Awake and removed in OnDestroy, so it stays
 * hooked while the popup is disabled.
 */
using System;
using Minonix.Client.Gui.Services;
using JetBrains.Annotations;
using UnityEngine;

namespace Minonix.Client.Gui.Views.Popup.ColorDamagesPopup
{
    public class ColorDamagesPopupVo : IValueObject
    {
        public string Name { get; set; }
        public bool IsDebug { get; set; }
    }

    public class ColorDamagesPopup : HeroesPopup<IValueObject>
    {
        [UsedImplicitly, SerializeField]
        private tk2dUIItem _exitButton;

		/// <summary>
		/// Lets other code react when the popup is initialised; raised with a null check because
		/// there may be no subscribers.
		/// </summary>
		public event Action OnInit;


		protected override void Awake()
        {
            _exitButton.OnClick += ExitButtonOnOnClick;
            base.Awake();
        }

		protected override void Init()
		{
			OnInit?.Invoke();
		}

		protected override void OnDestroy()
        {
            _exitButton.OnClick -= ExitButtonOnOnClick;
            base.OnDestroy();
        }

        private void ExitButtonOnOnClick()
        {
            Close();
        }
    }
}
