namespace Assets.Scripts.Tutorials
{
    public delegate void TutorialStepHandler(TutorialStepArgs args);
}
