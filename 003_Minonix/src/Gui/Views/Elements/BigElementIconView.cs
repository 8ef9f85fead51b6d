/*
 * Base for pooled element icon views. ApplyModel writes the shared name and mana cost from any
 * ElementData, then passes the model, cast to TModel, to the OnApplyData hook. Subclasses override
 * that hook to fill in their art through ApplyImage, ApplyOrnament and ApplyCard. RemoveObject
 * parks the object and returns the subclass's View to ExpandablePool, so that pool must be
 * assigned before RemoveObject is called.
 */
namespace Gui.Views.Elements
{
  using Minonix.Client.Core;
  using Minonix.Client.Core.Pool;
  using Domain;
  using JetBrains.Annotations;
  using SmartLocalization.Editor;
  using UnityEngine;
  using UnityEngine.UI;

  public abstract class BigElementIconView<TView, TModel> : BaseBehaviour, IItemPool<TView>
    where TView : Component, IItemPool<TView>
    where TModel : ElementData
  {
    [SerializeField]
    [UsedImplicitly]
    private LocalizedText _name;

    [SerializeField]
    [UsedImplicitly]
    private Renderer _image;

    [SerializeField]
    [UsedImplicitly]
    private CardView _cardView;

    [SerializeField]
    [UsedImplicitly]
    private OrnamentView _ornamentView;

    [SerializeField]
    [UsedImplicitly]
    private Text _manaCostText;

    public ExpandablePoolItems<TView> ExpandablePool { get; set; }

    protected abstract TView View { get; }

    protected Renderer Image
    {
      get { return _image; }
    }

    public void ApplyModel(ElementData model)
    {
      _name.UpdateValue(model.Name);
      _manaCostText.text = model.ManaCost.ToString();

      // The cast throws InvalidCastException when the model is a different ElementData subtype
      // than TModel.
      OnApplyData((TModel) model);
    }

    public void RemoveObject()
    {
      transform.parent = null;
      transform.eulerAngles = Vector3.zero;
      // The object is detached, unrotated and moved far off to (1000, 1000, 1000), so it is out of
      // view while it waits in the pool.
      transform.position = Vector3.one*1000;

      ExpandablePool.PutBack(View);
    }

    public void Init()
    {
    }

    protected virtual void OnApplyData(TModel model)
    {
    }

    protected void ApplyImage(Texture2D image)
    {
      // Reading Renderer.material gives this renderer its own material instance, so the texture
      // change does not reach other renderers that share the material.
      _image.material.mainTexture = image;
    }

    protected void ApplyOrnament(string ornamentName, string manaName)
    {
      _ornamentView.ApplyOrnament(ornamentName, manaName);
    }

    protected void ApplyCard(string cardName, string levelName = null)
    {
      _cardView.ApplyCard(cardName, levelName);
    }
  }
}
