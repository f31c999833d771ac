/*
 * Switches the game's look between named color modes. Each ColorMode names a palette and a custom
 * palette, supplies a ramp texture and offset for the Grayscale image effect, and lists textures
 * that are pushed, by position, onto the ColorMaterial entries. The public SetColorMode overloads
 * resolve a mode by name or index and pass it to the private overload, which updates the current
 * palettes, toggles the grayscale effect and swaps material textures. GetColor answers color
 * lookups from the current palette, letting a matching named entry in the current custom palette
 * override the indexed color.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using Im = UnityStandardAssets.ImageEffects;

// Controls the color mode of the game
public class GameColorMode : MonoBehaviour
{
    #region Global Variables

    [SerializeField]
    List<CustomPalette> customPalettes;
    [SerializeField]
    List<ColorMaterial> colorMaterials;
    [SerializeField]
    List<ColorMode> colorMode;
    [SerializeField]
    List<Palette> palettes;
    [SerializeField]
    Palette defaultPalette;
    [SerializeField]
    CustomPalette defaultCustomPalette;

    /// <summary>
    /// Returned as is by colorModeList; nothing in this class fills or changes it.
    /// </summary>
    [SerializeField]
    List<string> _colorModeList;
    [SerializeField]
    Palette _currentPalette;
    [SerializeField]
    CustomPalette _currentCustomPalette;

    /// <summary>
    /// SetColorMode writes to this effect every time, so it must be assigned before a mode is set.
    /// </summary>
    public Im.Grayscale grayscale;

    #endregion

    #region Classes

    // Class that represents a material used that needs color mode change
    [System.Serializable]
    public class ColorMaterial
    {
        [SerializeField]
        string name;
        [SerializeField]
        Material material;
        [SerializeField]
        Texture texture;
        [SerializeField]
        Texture currentTexture;

        /// <summary>
        /// Restores the texture recorded in texture; the Material object itself changes, so every
        /// renderer using it sees the swap.
        /// </summary>
        public void ResetTexture()
        {
            currentTexture = texture;
            material.mainTexture = texture;
        }

        public void SetTexture(Texture texture)
        {
            // A mode with no texture in this slot restores the original instead of leaving the
            // material without one.
            if (texture == null)
            {
                ResetTexture();
                return;
            }

            currentTexture = texture;
            material.mainTexture = texture;
        }
    }

    // Class to hold palette data
    [System.Serializable]
    public class Palette
    {
        public string name;
        public Color[] color;

        // Constructor
        public Palette()
        {
            // Four entries on construction, though inspector data can change the length; GetColor
            // indexes the array without a range check.
            color = new Color[4];
        }
    }

    // Class to hold a suite of color mode resources
    [System.Serializable]
    public class ColorMode
    {
        [SerializeField]
        string _name;
        [SerializeField]
        Texture[] textures;
        [SerializeField]
        int _colorType;
        [SerializeField]
        int _paletteIndex;
        [SerializeField]
        int _customPaletteIndex;
        [SerializeField]
        string _paletteName;
        [SerializeField]
        string _customPaletteName;
        [SerializeField]
        Texture _textureRamp;
        [SerializeField]
        float _rampOffset;

        // Constructor
        public ColorMode()
        {
            // Three slots on construction; GetTexture does no range check, so a mode needs at
            // least as many slots as colorMaterials has entries.
            textures = new Texture[3];
        }

        // Properties
        public string name { get { return _name; } }
        public int colorType { get { return _colorType; } }
        public int paletteIndex { get { return _paletteIndex; } }
        public int customPaletteIndex { get { return _customPaletteIndex; } }
        public string paletteName { get { return _paletteName; } }
        public string customPaletteName { get { return _customPaletteName; } }
        public Texture textureRamp { get { return _textureRamp; } }
        public float rampOffset { get { return _rampOffset; } }

        public Texture GetTexture(int index)
        {
            return textures[index];
        }
    }

    [System.Serializable]
    public class CustomPalette
    {
        [System.Serializable]
        public class ColorType
        {
            public string name;
            public Color color = Color.white;

            public ColorType()
            {
            }
        }

        // Constructor
        public CustomPalette()
        {
        }

        // Fields
        public string name;
        public List<ColorType> colors;

        // Methods
        public Color GetColor(string name)
        {
            // Find returns null when no entry matches, and the .color access then throws, so
            // callers check Exists first as GetColor below does; with duplicate names the first
            // match wins.
            return colors.Find(c => c.name == name).color;
        }

        public bool Exists(string name)
        {
            // A custom palette with no entries simply never overrides a color.
            if (colors == null || colors.Count == 0)
            {
                return false;
            }

            return colors.Exists(s => s.name == name);
        }
    }

    #endregion

    #region Properties

    // Get all color mode names
    public List<string> colorModeNames
    {
        get 
        {
            // Built fresh on each call in colorMode order, so positions in this list match the
            // indices taken by SetColorMode(int).
            return (new List<string>(colorMode.Select(s => s.name).ToList()));
        }
    }

    // Get the color mode list
    public List<string> colorModeList
    {
        get 
        {
            return _colorModeList;
        }
    }
    
    // Get the current Color Mode
    public ColorMode currentColorMode { get; private set; }

    // Get the current palette
    public Palette currentPalette
    {
        get
        {
            // Covers the time before any mode is set and a mode whose palette name matched
            // nothing, since Find then stored null.
            if (_currentPalette == null)
            {
                return defaultPalette;
            }

            return _currentPalette;
        }
        private set
        {
            _currentPalette = value;
        }
    }

    public CustomPalette currentCustomPalette
    {
        get
        {
            // Same fallback as currentPalette, to defaultCustomPalette.
            if (_currentCustomPalette == null)
            {
                return defaultCustomPalette;
            }

            return _currentCustomPalette;
        }
        private set 
        { 
            _currentCustomPalette = value; 
        }
    }

    #endregion

    #region Public Methods

    // Get a color by its index
    public Color GetColor(int colorIndex, string colorType)
    {
        // The indexed read happens first, so an out-of-range colorIndex throws even if the custom
        // palette would override it. Example: with colorIndex 2 and colorType "Sky", a "Sky" entry
        // in the custom palette wins; otherwise currentPalette.color[2] is returned.
        var color = currentPalette.color[colorIndex];
        
        if (currentCustomPalette.Exists(colorType))
        {
            color = currentCustomPalette.GetColor(colorType);
        }

        return color;
    }

    #endregion

    #region Unity Loops

    // Use this for initialization
    void Awake()
    {
        // Chooses only a palette, not a mode, so currentColorMode stays null and the grayscale
        // effect and materials keep their inspector state until SetColorMode is called; palettes
        // must not be empty.
        currentPalette = palettes[0];
    }

    // Use this for initialization
    void Start()
    {
    }

    #endregion

    #region Private Methods

    // Find color mode resources by its name
    ColorMode FindColorMode(string name)
    {
        // Returns null for an unknown name, which the private SetColorMode ignores.
        return colorMode.Find(f => f.name == name);
    }

    // Set current color mode
    void SetColorMode(ColorMode colorMode)
    {
        // An unknown name from the string overload changes nothing, not even the current palettes.
        if (colorMode == null)
        {
            return;
        }

        currentColorMode = colorMode;
        // A name with no match stores null, so the getters fall back to the default palettes.
        currentPalette = palettes.Find(p => p.name == currentColorMode.paletteName);
        currentCustomPalette = customPalettes.Find(p => p.name == currentColorMode.customPaletteName);

        // Set ramp
        grayscale.textureRamp = currentColorMode.textureRamp;
        grayscale.rampOffset = currentColorMode.rampOffset;

        // A mode without a ramp turns the effect off rather than leaving it running without a
        // texture.
        if (grayscale.textureRamp == null)
        {
            grayscale.enabled = false;
        }
        else
        {
            grayscale.enabled = true;
        }

        // Set Color Materials
        for (int i = 0; i < colorMaterials.Count; i++)
        {
            // Pairs material i with texture slot i of the mode; empty slots restore each
            // material's original texture.
            colorMaterials[i].SetTexture(colorMode.GetTexture(i));
        }
    }

    #endregion

    #region Public Methods

    // Set the current color mode
    public void SetColorMode(string name)
    {
        SetColorMode(FindColorMode(name));
    }

    // Set a color mode by index
    public void SetColorMode(int index)
    {
        // Out-of-range indices fall back to the first mode instead of failing, e.g. index 5 with
        // three modes applies colorMode[0]; an empty list throws here.
        if (index >= colorMode.Count || index < 0)
        {
            SetColorMode(colorMode[0]);
            return;
        }

        SetColorMode(colorMode[index]);
    }

    // Set color mode back to default
    public void SetDefaultColorMode()
    {
        // The first listed mode is the default; this throws if colorMode is empty.
        SetColorMode(colorMode[0]);
    }

    #endregion

    #region Unity Loops

    // Use this for deinitialization
    void OnDestroy()
    {
    }

    #endregion
}
