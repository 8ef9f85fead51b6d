namespace Assets.Scripts.Tutorials
{
    public delegate void TutorialChangedHandler(TutorialArgs args);
}
