/*
 * Shows service notices as dialogs, one for each PlayRecord information entry that is not marked
 * hidden. ShowInformations first hides the container. Unless the tutorial's PreFirstStory check
 * holds, it then rebuilds the dialogs and shows the container if any exist. Dialogs are tracked by
 * uid. When one reports closing it is removed and destroyed, and the container hides once none
 * remain.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class ServiceInformationController : MonoBehaviour
{
    /**
     * ダイアログのtemplate.
     */
    public GameObject template;

    /// <summary>
    /// Keyed by information uid. OnDialogClosed uses the key, so unknown or already closed dialogs
    /// are ignored.
    /// </summary>
    private Dictionary<int, ServiceInformationDialog> dialogs = new Dictionary<int, ServiceInformationDialog>();

    // Use this for initialization
    void Start ()
    {
        ShowInformations();
    }

    /**
     * ゲーム開始、および、コマンド「戻る」から実行.
     */
    public void ShowInformations()
    {
        Hide();
        if (!Tutorial.Instance.PreFirstStory())
        {
            LoadContents();
            Show();
        }
    }

    /**
     * インフォメーションを読み込んで表示する.
     */
    public void LoadContents()
    {
        // Removing first stops a reload from stacking copies of the dialogs, and from throwing
        // when dialogs.Add meets a uid that is already stored.
        RemoveContents();
        PlayRecord pr = PlayRecord.Instance;
        if (pr != null)
        {
            Transform panel = transform.Find("Panel");
            foreach (ServiceInformation i in pr.informations)
            {
                // 「次から表示しない」に指定されていたらスキップ.
                if (pr.IsHiddenInformation(i.uid))
                {
                    continue;
                }
                ServiceInformationDialog d = Instantiate(template).GetComponent<ServiceInformationDialog>();
                if (d != null)
                {
                    d.uid = i.uid;
                    d.controller = GetComponent<RectTransform>();
                    GameObject o = d.gameObject;
                    o.SetActive(true);
                    // SetParent keeps the world transform by default, so the local position and
                    // scale are set right after.
                    o.transform.SetParent(panel.transform);
                    RectTransform r = o.GetComponent<RectTransform>();
                    r.localPosition = new Vector3(0, Helper.DEFAULT_DIALOG_POSY, 0);
                    r.localScale = Vector3.one;
                    Transform t = o.transform.Find("Content/Information Text");
                    if (t != null)
                    {
                        Text text = t.gameObject.GetComponent<Text>();
                        if (text != null)
                        {
                            text.text = i.body;
                        }
                    }
                    // Add throws if two shown informations share a uid.
                    dialogs.Add(i.uid, d);
                }
            }
        }
    }

    /**
     * インフォメーションを削除する.
     */
    public void RemoveContents()
    {
        foreach (ServiceInformationDialog d in dialogs.Values)
        {
            // Only active dialogs are destroyed, but the dictionary is cleared either way.
            if (d.gameObject.activeSelf)
            {
                Destroy(d.gameObject);
            }
        }
        dialogs.Clear();
    }

    /**
     * コンテンツが有効ならばtrue.
     */
    public bool HasContents()
    {
        return (dialogs.Count > 0);
    }

    /**
     * コントローラ表示.
     */
    public void Show()
    {
        if (HasContents())
        {
            Helper.ShowContent(gameObject);
        }
    }

    /**
     * コントローラ非表示.
     */
    public void Hide()
    {
        Helper.HideContent(gameObject);
    }

    /**
     * 各ダイアログが閉じられた時の処理.
     */
    public void OnDialogClosed(ServiceInformationDialog dialog)
    {
        // The key check makes a repeated close report for the same dialog do nothing.
        if (dialogs.ContainsKey(dialog.uid))
        {
            dialogs.Remove(dialog.uid);
            Destroy(dialog.gameObject);
            if (!HasContents())
            {
                Hide();
            }
        }
    }
}
