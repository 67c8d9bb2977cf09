using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Follows the player and shows timed player speech.
/// </summary>
public class PlayerCanvas : MonoBehaviour
{
    public Transform player;
    public Vector2 offset;
    public Text myText;

    public GameObject myBubble;

    // Update is called once per frame
    void Update ()
    {
        if (player)
        {
            transform.position = new Vector3(player.position.x + offset.x, player.position.y + offset.y);
        }	
	}

    public void PlayerSpeak(string text, float timer)
    {
        myText.text = text;
        SetActive(timer);
    }

    public void SetActive(float timer)
    {
        myBubble.SetActive(true);
        // Overlapping calls each schedule a hide, so an earlier timer can close a newer line
        // early.
        Invoke("SetUnActive", timer);
    }

    public void SetUnActive()
    {
        myBubble.SetActive(false);
        // Hiding speech gives a living player movement back, ending the freeze set by
        // StartDiscussion.
        Player hero = FindObjectOfType<Player>();
        if (hero)
        {
            hero.movementAllowed = true;
        }
    }
}
