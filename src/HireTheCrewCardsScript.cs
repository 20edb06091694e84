using UnityEngine;

// Plays the hiring animation and shows the crew member just hired.
public class HireTheCrewCardsScript : MonoBehaviour
{
    public Animation hireAnimation;
    public NewCrewMemberWindow newCrewMemberWindow;

    public void StartAnim(int id)
    {
        gameObject.SetActive(true);
        hireAnimation.Play();
        newCrewMemberWindow.gameObject.SetActive(true);
        newCrewMemberWindow.Init(id);
    }
}
