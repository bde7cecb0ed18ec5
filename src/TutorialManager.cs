using System.Collections.Generic;

/// <summary>
/// Runs the tutorial of a state the first time only; its screens are not part of these files.
/// </summary>
public class TutorialManager
{
    public enum TUTORIAL_STATE
    {
        REALM,
    }

    public static readonly TutorialManager instance = new TutorialManager();

    private readonly HashSet<TUTORIAL_STATE> m_doneStates = new HashSet<TUTORIAL_STATE>();

    public IEnumerator<float> StartTutorial(TUTORIAL_STATE p_state)
    {
        if (!m_doneStates.Add(p_state))
        {
            yield break;
        }
        SeniaAnalyticsManager.LogTutorial(SeniaAnalyticsManager.TUTORIAL_BEGIN, p_state.ToString());
        SeniaAnalyticsManager.LogTutorial(SeniaAnalyticsManager.TUTORIAL_COMPLETE, p_state.ToString());
    }
}
