/*
 * Shows the Japanese logo when GameManager.language is "ja" and the English one for any other
 * value, toggling the two objects so exactly one is active. The choice is applied on enable and
 * again every frame while active, so a language change takes effect at once.
 */
using UnityEngine;

public class TitleLogo : MonoBehaviour
{
    [SerializeField]
    private GameObject jaTitle;

    [SerializeField]
    private GameObject enTitle;

    private void SetLogoJa()
    {
        jaTitle.gameObject.SetActive(true);
        enTitle.gameObject.SetActive(false);
    }

    private void SetLogoEn()
    {
        jaTitle.gameObject.SetActive(false);
        enTitle.gameObject.SetActive(true);
    }

    private void SetLogo()
    {
        if (GameManager.language == "ja")
        {
            SetLogoJa();
        }
        else
        {
            SetLogoEn();
        }
    }

    private void OnEnable()
    {
        SetLogo();
    }

    // Use this for initialization
    void Start ()
    {
	}

    // Update is called once per frame
    void Update()
    { 
        if(gameObject.activeSelf)
        {
            SetLogo();
        }
    }
}
