/*
 * Creates and queues fish images for a UI scene from a table of sprite properties keyed by image
 * code. Start must run first: it reads the table from master data and sets up the queue that
 * LoadImage, GetCurrentImage and Cleaup share. LoadImage clones the template, applies the code's
 * sprite, alpha and scale, and adds the clone to the end of the queue. GetCurrentImage returns the
 * oldest queued image, and Cleaup destroys the oldest one while at least one other remains. Sprite
 * sheets are loaded from Resources on first use and cached by sheet name.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using FlatBuffers;

using net.dallelin.luregirlsconverter.model;

public class FishImageLoader : MonoBehaviour
{

    /// <summary>
    /// Lazily filled by Instance from the first FishImageLoader found in the scene; it stays null,
    /// and an error is logged, if none exists.
    /// </summary>
    protected static FishImageLoader instance_;

    public static FishImageLoader Instance {

        get {
            if (instance_ == null) {
                instance_ = (FishImageLoader)FindObjectOfType(typeof(FishImageLoader));
                if (instance_ == null) {
                    Debug.LogError("FishImageLoader Not Found.");
                }
            }
            return instance_;
        }
    }

    public RectTransform template;
    private string path_ = "Textures/Fish/";

    /// <summary>
    /// Code of the most recently created image, possibly with the "(S)" prefix added; LoadImage
    /// compares incoming codes against it.
    /// </summary>
    private string imageCode_;
    private Queue<RectTransform> queue_;

    private byte[] bytes_;

    private Dictionary<string, FishSpriteProperty> fishSpriteProperties_;

    /// <summary>
    /// Cache of loaded sprite arrays keyed by sprite sheet name, so each sheet is loaded from
    /// Resources only once.
    /// </summary>
    private Dictionary<string, Sprite[]> spriteSheets_ = new Dictionary<string, Sprite[]>();

    // 最初にロードして保持する
    void Start()
    {
        imageCode_ = string.Empty;
        queue_ = new Queue<RectTransform>();

        fishSpriteProperties_ = new Dictionary<string, FishSpriteProperty>();

        bytes_ = bytes_ ?? Helper.LoadMasterDataAsByteArray("MasterDatas/FishSpriteProperties.bytes");
        ByteBuffer bb = new ByteBuffer(bytes_);
        FishSpritePropertyList properties = FishSpritePropertyList.GetRootAsFishSpritePropertyList(bb);
        // Each document is keyed by its Arg; Dictionary.Add throws ArgumentException if two
        // documents share an Arg.
        for (int i = 0; i < properties.DocumentsLength; i++)
        {
            FishSpriteProperty property = properties.GetDocuments(i);
            fishSpriteProperties_.Add(property.Arg, property);
        }
    }

    public GameObject LoadImage(string imageCode, bool firstCall=false)
    {
        // The incoming code is compared before any prefix is added, so after a firstCall stored
        // "(S)X", a later call with plain "X" still creates a new image.
        if (!imageCode_.Equals(imageCode)) // キューの末尾と異なるコードが来た。
        {
            // 魚オブジェクトを生成
            RectTransform rt = Instantiate(template);
            rt.gameObject.SetActive(true);
            rt.SetParent(template.parent, false);
            // Placing the clone first among its siblings makes it draw beneath images created
            // earlier.
            rt.SetAsFirstSibling();

            FishSpriteProperty document = GetFishImageProperty(imageCode);

            // 取得したレコード情報から魚オブジェクトを初期化
            Image img = rt.GetComponent<Image>();
            img.sprite = GetSprite(document);
            img.SetNativeSize();

            print("imageCode:"+imageCode);

            if (firstCall && !imageCode.StartsWith("(S)")){
                imageCode="(S)" + imageCode;
            }


            if (imageCode.StartsWith("(S)"))
            {
                // Both branches set alpha to zero: "(S)G" gets transparent white, other "(S)"
                // codes get transparent black.
                img.color = imageCode.Equals("(S)G") ? new Color(1f, 1f, 1f, 0f) : Color.clear;
            }
            else
            {
                img.color = new Color(1f, 1f, 1f, 0f);
            }

            // Ratio is a percentage, so 150 gives 1.5 and a reversed image is scaled to (-1.5,
            // 1.5, 1.5); the negative x mirrors it horizontally.
            float ratio = document.Ratio / 100f;
            // 向きを設定
            if (document.ReverseFlag)
            {
                rt.localScale = new Vector3(-1f * ratio, 1f * ratio, ratio);
            }
            else
            {
                rt.localScale = new Vector3(1f * ratio, 1f * ratio, ratio);
            }
            
            // キューに追加
            queue_.Enqueue(rt);

            imageCode_ = imageCode;

            return rt.gameObject;
        }
        else // キューの末尾と同じコードが来た
        {
            // Last comes from System.Linq and walks the queue to return the newest image.
            return queue_.Last().gameObject;
        }
    }

    public GameObject GetCurrentImage()
    {
        return (queue_.Count>0) ? queue_.Peek().gameObject : null;
    }

    public void Cleaup()
    {

        // Requiring more than one entry keeps the newest image alive.
        if (queue_.Count > 1)
        {
            RectTransform rt = queue_.Dequeue();
            Destroy(rt.gameObject);
        }

    }

    public FishSpriteProperty GetFishImageProperty(string code)
    {
        // Unknown codes fall back to the "B-01" entry; if that entry is also absent, the indexer
        // throws KeyNotFoundException.
        return fishSpriteProperties_.ContainsKey(code) ? fishSpriteProperties_[code] : fishSpriteProperties_["B-01"];
    }


    public Sprite GetSprite(string imageCode)
    {
        return GetSprite(GetFishImageProperty(imageCode));
    }

    public Sprite GetSprite(FishSpriteProperty document)
    {
        if (!spriteSheets_.ContainsKey(document.SpriteSheet))
        {
            // The Resources path is the "Textures/Fish/" prefix followed by the sheet name.
            string name = path_ + document.SpriteSheet;
            spriteSheets_.Add(document.SpriteSheet, Resources.LoadAll<Sprite>(name));
        }
        Sprite[] spriteSheet = spriteSheets_[document.SpriteSheet];
        return Helper.LookupSpriteByName(spriteSheet, document.ImageId);
    }


}
