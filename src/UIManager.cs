/*
 * Mirrors the player's health and stamina and the saved gold count into HUD sliders and texts, and
 * toggles the escape panel with the Escape key.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIManager : MonoBehaviour {
    Player player;
    SaveSystem saveSystem;
    public GameObject escPanel;
    public Slider healthSlider;
    public Slider staminaSlider;
    public Text healthText;
    public Text staminaText;
    public Text goldText;

    void Start() {
        saveSystem = FindObjectOfType<SaveSystem>();
        player = FindObjectOfType<Player>();
        escPanel.SetActive(false);
        // Slider maxima are set once here, so a Player must exist at Start, and later changes to
        // maxHealth or maxStamina are not reflected.
        healthSlider.maxValue = player.maxHealth;
        staminaSlider.maxValue = player.maxStamina;
    }

    void Update() {
        if (player) {
            healthSlider.value = player.health;
            staminaSlider.value = player.stamina;
            healthText.text = player.health + "/" + player.maxHealth;
            staminaText.text = player.stamina + "/" + player.maxStamina;
            goldText.text = "Golds :" + saveSystem.golds;
        }

        if (Input.GetKeyDown(KeyCode.Escape)) {
            escPanel.SetActive(!escPanel.activeInHierarchy);
        }
    }
}
