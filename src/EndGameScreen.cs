using UnityEngine;
using UnityEngine.UI;

public class EndGameScreen : MonoBehaviour
{
    public Button replayButton;

    private void Start()
    {
        // A new run starts as the pause screen's replay starts one.
        replayButton.onClick.AddListener(UIManager.Instance.pauseScreen.Handle_ReplayButton);
    }
}
