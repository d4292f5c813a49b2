/*
 * Displays one module entry: its icon, set at Start; caller-supplied coin, level and level-value
 * strings through SetModleInfo; and a button image tinted gray or white by Setgray and SetWhite.
 */
using UnityEngine;
using UnityEngine.UI;
public class UIInfoModule : MonoBehaviour
{
    public ModuleType module;

    public Sprite ModuleIcon;

    public Image ModuleIconImage;

    public Image btn;

    public Text Title;
    public Text CostCoinText;
    public Text LevelText;
    public Text LevelValueText;
    // Start is called before the first frame update
    void Start()
    {
        ModuleIconImage.sprite = ModuleIcon;
    }

    public void SetModleInfo(string _coin, string _level, string _levelVal)
    {
        CostCoinText.text = _coin;
        LevelText.text = _level;
        LevelValueText.text = _levelVal;
    }

    public void Setgray()
    {
        // Only the tint changes here; nothing in this class disables the button.
        btn.color = Color.gray;
    }

    public void SetWhite()
    {
        btn.color = Color.white;
    }
    // Update is called once per frame
    void Update()
    {

    }
}
