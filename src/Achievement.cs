/*
 * Shows one achievement entry: SetTextValue fills the name, coin and multiplier labels, with the
 * multiplier label set to "x1" unless a value is given, and Start shows the inspector-set Num.
 */
using UnityEngine;
using UnityEngine.UI;
public class Achievement : MonoBehaviour
{
    public Sprite backSpr;
    public Text NumText;
    public Text NameText;
    public Text CoinText;
    public Text MultipleText;
    public int Num;


    public void SetTextValue(string _name,string _coin,string _multi="x1")
    {
        NameText.text = _name;
        CoinText.text = _coin;
        MultipleText.text = _multi;
    }

    void Start()
    {
        NumText.text = Num.ToString();
    }

    // Update is called once per frame
    void Update()
    {
    }
}
