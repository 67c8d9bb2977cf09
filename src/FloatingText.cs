/*
 * A damage popup that destroys itself when the current clip on animator layer 0 ends, and sets the
 * text and colour of the Text on the animator's object.
 */
using UnityEngine;
using UnityEngine.UI;

public class FloatingText : MonoBehaviour {

    public Animator animator;
    private Text DamageText;

    private void OnEnable()
    {
        AnimatorClipInfo[] clipInfo = animator.GetCurrentAnimatorClipInfo(0);
        Destroy(gameObject, clipInfo[0].clip.length);
        DamageText = animator.GetComponent<Text>();
    }

    public void SetText(string text)
    {
        DamageText.text = text;
    }
    public void SetColor(Color color)
    {
        DamageText.color = color;
    }
}
