using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Minonix.Client.Gui.Views.ClanBadges
{
	/// <summary>
	/// One emblem image of the badge picker, with its glow behind it shown while selected; a tap
	/// raises Clicked.
	/// </summary>
	public class BadgeImage : MonoBehaviour, IPointerClickHandler
	{
		private Image _image;
		private Image _glow;

		public event Action<BadgeImage> Clicked;

		public Color Color
		{
			get { return _image.color; }
			set { _image.color = value; }
		}

		/// <summary>
		/// Builds the glow and the image as children, the glow first so it lies behind.
		/// </summary>
		public void Init(Sprite image, Sprite glow)
		{
			_glow = CreateImage("Glow", glow);
			_glow.gameObject.SetActive(false);
			_image = CreateImage("Image", image);
		}

		public void SetSelected(bool selected)
		{
			_glow.gameObject.SetActive(selected && _glow.sprite != null);
		}

		public void OnPointerClick(PointerEventData eventData)
		{
			if (Clicked != null) Clicked(this);
		}

		private Image CreateImage(string objectName, Sprite sprite)
		{
			var go = new GameObject(objectName);
			go.transform.SetParent(transform, false);
			var image = go.AddComponent<Image>();
			image.sprite = sprite;
			return image;
		}
	}
}
