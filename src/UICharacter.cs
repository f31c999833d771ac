/*
 * Refreshes a character's status panel every frame and whenever it is enabled. The panel shows a
 * health bar with an optional "current/max" text, a level label and a row of movement-power pips.
 */
using UnityEngine;

public class UICharacter : MonoBehaviour {
    
    public CharacterBehavior character;
    
    public tk2dUIProgressBar healthBar;
    public tk2dTextMesh healthText;
    
    public tk2dTextMesh levelText;
    
    public UICharacterSkill[] skills;
    
    public GameObject[] movementPower;
    
    // Use this for initialization
    void Start () {
    
    }
    
    void OnEnable() {
        DoSetUI();
    }
    
    // Update is called once per frame
    void Update () {
        DoSetUI();
    }
    
    private void DoSetUI() 
    {      
        float percentage = character.state.healthValue;
        
        // healthValue is treated as a fraction; clamping to 0..1 keeps the progress bar in range.
        percentage = CustomUtility.Limit(percentage, 0, 1f);
        
        healthBar.Value = percentage;
        
        if(healthText != null) {
            
            healthText.text = (character.state.health) + "/" + character.state.totalMaxHealth;
            healthText.Commit();
        }
        
        if(levelText != null) {
            // The level label's x scale becomes -1 only when the character's x scale is exactly
            // -1; any other value resets it to one.
            if(character.transform.localScale.x == -1) {
                levelText.transform.localScale = new Vector3(-1, 1, 1);
            }
            else {
                levelText.transform.localScale = Vector3.one;
            }
            levelText.text = string.Empty + (character.state.level);
            levelText.Commit();
        }
        
        
        // Converts movement power into a pip index in steps of 0.1. For example, 0.25 becomes 2.
        int currentMovePower = (int)(character.state.movementPower /0.1f);
        
        for(var i=0;i<movementPower.Length;i++) {
            // Index i stays lit up to and including currentMovePower, so 0.25 lights pips 0–2. A
            // power of exactly 0 hides every pip.
            if(i > currentMovePower || character.state.movementPower == 0) {
                movementPower[i].SetActive(false);
            }
            else {
                movementPower[i].SetActive(true);
            }
        }
        
        
    }
    
	
}
