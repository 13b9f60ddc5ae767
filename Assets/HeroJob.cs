/*
 * Shows the player model matching the gender, skin tone and hair style stored in the current
 * SaveGame slot. DoInitialize must run before SetAnimator, since both read gender through the
 * SaveGame reference it caches. SetAnimator picks that gender's Animator and passes the job number
 * as the AnimState integer.
 */
using UnityEngine;

public class HeroJob : MonoBehaviour
{
    private SaveGame sds;

    public bool isMale;

    public Animator theAnimation;

    private GameObject previousHairStyle;

    public GameObject playerModelMale;
    public GameObject playerModelFemale;

    public Animator playerAnimatorMale;
    public Animator playerAnimatorFemale;

    public GameObject[] hairModelsFemale;
    public GameObject[] hairModelsMale;

    public GameObject headModelMale;
    public GameObject headModelFemale;
    private GameObject headModel;

    public GameObject suitModelMale;
    public GameObject suitModelFemale;
    private GameObject suitModel;

    public Material toonyMaterial;
    public Material earMaterial;

    public int checkJobType;

    void Start()
    {
    }

    public void DoInitialize()
    {
        sds = SaveGame.instance;
        MaleFemale();
        InitializeSkins(isMale, sds.GetSkinColor(sds.CurrentSaveSlot), sds.GetHairStyle(sds.CurrentSaveSlot));
    }

    public void SetAnimator(int JobType)
    {
        MaleFemale();
        if (isMale)
        {
            theAnimation = playerAnimatorMale;
        }
        else
        {
            theAnimation = playerAnimatorFemale;
        }

        checkJobType = JobType;
        theAnimation.SetInteger("AnimState", JobType);
    }

    private void MaleFemale()
    {
        // Gender 0 is male; any other value is female.
        if (sds.GetGender(sds.CurrentSaveSlot) == 0)
        {
            isMale = true;
        }
        else
        {
            isMale = false;
        }
    }

    /// <summary>
    /// Hides the hair from the previous call first, so only one hair model stays active. Both
    /// genders load skins from Resources as Skins/SK_MALE_0 plus the tone; for example, tone 3
    /// gives Skins/SK_MALE_03. Reading material gives each renderer its own instance, so the
    /// texture change affects only this model. hairStyle indexes the gender's hair array.
    /// </summary>
    private void InitializeSkins(bool malefemale, int skinTone, int hairStyle)
    {
        // deactivate the hairstyle for the previous player that had to be reset
        if (previousHairStyle != null)
        {
            previousHairStyle.SetActive(false);
        }

        if (malefemale)
        {
            playerModelFemale.gameObject.SetActive(false);
            playerModelMale.gameObject.SetActive(true);
            suitModel = suitModelMale;
            headModel = headModelMale;
        }
        else
        {
            playerModelFemale.gameObject.SetActive(true);
            playerModelMale.gameObject.SetActive(false);
            suitModel = suitModelFemale;
            headModel = headModelFemale;
        }

        toonyMaterial = suitModel.gameObject.GetComponent<SkinnedMeshRenderer>().material;
        earMaterial = headModel.gameObject.GetComponent<MeshRenderer>().material;

        earMaterial = headModel.gameObject.GetComponent<MeshRenderer>().material;
        string newSkinTone = "SK_MALE_0" + skinTone;
        toonyMaterial.SetTexture("_MainTex", Resources.Load("Skins/" + newSkinTone) as Texture);
        earMaterial.SetTexture("_MainTex", Resources.Load("Skins/" + newSkinTone) as Texture);

        if (malefemale)
        {
            hairModelsMale[hairStyle].SetActive(true);
            previousHairStyle = hairModelsMale[hairStyle];
        }
        else
        {
            hairModelsFemale[hairStyle].SetActive(true);
            previousHairStyle = hairModelsFemale[hairStyle];
        }
    }
}
