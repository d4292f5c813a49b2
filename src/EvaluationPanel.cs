/*
 * Runs a two-button panel: one button calls the ad system's Evaluation when its IsRateFlag is set
 * and otherwise logs, and either button hides the panel.
 */
using UnityEngine;
using UnityEngine.UI;
using Ad;
public class EvaluationPanel : MonoBehaviour
{

    public Button EvaluationBtn;
    public Button CloseBtn;

    // Start is called before the first frame update
    void Start()
    {
        EvaluationBtn.onClick.AddListener(()=> ShowEvaluationBtn()); 
        CloseBtn.onClick.AddListener(()=>CloseEvaluation());
    }

    void ShowEvaluationBtn()
    {
        if (AdsSystem.GetInstance().IsRateFlag)
            AdsSystem.GetInstance().Evaluation();
        else
            AdsSystem.GetInstance().ASCSDKLog("IsRateFlag is False!!!!");


        // The panel is hidden whether or not Evaluation ran.
        gameObject.SetActive(false);



    }

    void CloseEvaluation()
    {
        gameObject.SetActive(false);

    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
