/*
 * Runs a timed flick input round on a three-by-three grid of targets. Start loads the pattern
 * table and creates nine placeholders. StartDirection picks the targets, sends each an "Ignite"
 * message, creates a marker per target, resets the timer and slides the panel in. Touching a
 * target plays its marker's animation, and the marker is removed when the animation finishes.
 * Update reports success once no markers remain, or failure when the timer reaches
 * TimerGauge.TIME_LIMIT. Either result sends a coin count to DirectionController, slides the panel
 * out, and then tells gameController the move-out is complete.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

using FlatBuffers;

using net.dallelin.luregirlsconverter.model;

public class FlickTargetMaker : MonoBehaviour
{

    private const int COIN_PER_TARGET = 2; // GUIが確定するまで完全に保存される内々のルール
    public GameObject gameController;

    public RectTransform template;
    public SilhouetteShaker shaker;

    public RectTransform placeholderRoot;
    public RectTransform placeholderTemplate;

    /// <summary>
    /// targets_ holds the ignited targets of the current round and markers_ their still-living
    /// markers; LoadTargets refills both.
    /// </summary>
    private List<GameObject> targets_ = new List<GameObject>();
    private List<GameObject> markers_ = new List<GameObject>();
    private bool running;
    private int igniteCount;

    private byte[] targetTables;

    /// <summary>
    /// Number of ignited targets not yet touched; it starts at igniteCount and drops on each
    /// accepted touch.
    /// </summary>
    private int consumed;

    private float elapsed;

    // Use this for initialization
    void Start()
    {
        targetTables = Helper.LoadMasterDataAsByteArray("MasterDatas/Input3x3FlickSerialized.bytes");
        SetupInputGroup();
    }

    // Update is called once per frame
    void Update()
    {
        if (running)
        {
            // An empty marker list means every marker has finished animating, which counts as
            // success; running is cleared so this fires only once.
            if (markers_.Count == 0)
            {
                running = false; // 再生成されるまで止めておく
                OnDirectionSucceeded();
            }
            // The timer only advances while targets remain untouched, outside the tutorial and
            // while the game is not paused.
            if (consumed > 0)
            {
                if(!Tutorial.Instance.PreFirstStory()) // チュートリアルのときは計測しない
                {

                    if (!ExitConfirmation.Instance.paused)
                    {
                        elapsed += Time.deltaTime;
                        TimerGauge.Instance.Progress(elapsed);

                        if (elapsed >= TimerGauge.TIME_LIMIT)
                        {
                            running = false;
                            OnDirectionFailed();
                        }
                    }
                }
            }
        }
    }


    private void SetupInputGroup()
    {
            Helper.HideInGameTarget(gameObject);

            for (int n = 9, i = 0; i < n; i++)
            {
                var rt = Instantiate(placeholderTemplate);
                rt.name = string.Format("Placeholder ({0})", i + 1);
                rt.gameObject.SetActive(true);
                rt.SetParent(placeholderRoot.transform, false);
            }        
    }

    public void StartDirection(string command)
    {
        // Only the second colon-separated field of the command is used.
        LoadTargets(command.Split(':')[1]);
        Helper.HideInGameTarget(gameObject);
        OnReadied();
    }

    public void LoadTargets(string command)
    {
            var targets = GetComponentsInChildren<TargetIgniter>();

            // Every child target is reset to its local origin before a new selection.
            foreach (var target in targets)
            {
                RectTransform rt = target.GetComponent<RectTransform>();
                rt.localPosition = Vector3.zero;
            }

            targets_.Clear();

            foreach(var marker in markers_){
                Destroy(marker);
            }

            markers_.Clear();


            if (targets.Length > 0)
            {
                // The ignite messages go out before the markers are created.
                var targeting = MakeArray(command, targets);
                
                
                
                foreach (var t in targeting)
                {
                    t.gameObject.SendMessage("Ignite", new string[] { "FSM", "IGNITE" });
                }

                igniteCount = targeting.Length;
                for (var i = 0; i < igniteCount; i++)
                {
                    var target = targeting[i];
                    targets_.Add(target.gameObject);

                    var rt = Instantiate(template);
                    rt.gameObject.SetActive(true);
                    rt.SetParent(target.transform.parent, false);
                    rt.localPosition = Vector3.zero;

                    markers_.Add(rt.gameObject);

                    FlickTarget ft = rt.GetComponent<FlickTarget>();
                    ft.markerController = gameObject;
                    ft.id = i;
                }

                running = true;
                // Resetting consumed and elapsed restarts the timer for the new round.
                consumed = igniteCount;
                elapsed = 0f;
            }
    }

    private TargetIgniter[] MakeArray(string command, TargetIgniter[] targets)
    {
        // A "[Sp]" suffix selects a random stored pattern; Random.Range with integers excludes the
        // upper bound, so any document index can be chosen.
        if (command.EndsWith("[Sp]"))
        {
            ByteBuffer bb = new ByteBuffer(targetTables);
            InputTargets patterns = InputTargets.GetRootAsInputTargets(bb);

            // 何番のスペシャルパターンを取るか決める
            int idx = Random.Range(0, patterns.DocumentsLength);

            InputTarget pattern = patterns.GetDocuments(idx);

            TargetIgniter[] special = new TargetIgniter[pattern.IndexesLength];

            for (int i = 0; i < special.Length; i++)
            {
                // Stored indexes are one-based, so index 1 maps to targets[0].
                special[i] = targets[pattern.GetIndexes(i) - 1];
            }

            return special;
        }
 
        // Only cells 0 to 7 are candidates, so the ninth target is never picked outside special
        // patterns.
        int[] cells = new int[8] { 0, 1, 2, 3, 4, 5, 6, 7};

        // Fifty random swaps shuffle the candidate cells.
        for (int i = 0; i < 50; i++)
        {
            int a = Random.Range(0, cells.Length);
            int b = Random.Range(0, cells.Length);

            int tmp = cells[a];

            cells[a] = cells[b];
            cells[b] = tmp;
        }

        // The count is read from the command after removing "F_" and every "R": for "F_4R" the
        // count is 4, and unparsable text falls back to 3.
        command = command.Replace("F_", string.Empty).Replace("R", string.Empty);
        print("COMMAND:FLICK:"+command);
        int target;
        bool testResult = int.TryParse(command, out target);
        if (!testResult)
        {
            print("tryparse failed.");
            target = 3;
        }

        // The first count entries of the shuffled cells are taken, so the count must lie between 0
        // and 8; for example, shuffled cells beginning {5, 2, 7, 0} with count 4 give targets 0,
        // 2, 5, 7 after sorting.
        int[] picked = new int[target];
        System.Array.Copy(cells, picked, target);

        System.Array.Sort(picked);

        TargetIgniter[] ignited = new TargetIgniter[target];

        for (int i = 0; i < ignited.Length; i++)
        {
            ignited[i] = targets[picked[i]];
        }

        return ignited;
    }

    public void OnTargetPointed(GameObject target)
    {
        var t = targets_.IndexOf(target);

        // Only objects registered as targets of the current round are counted.
        if (t >= 0) // もしかしたら例外かも知れない位置に指が二個あって同時に反応しないように最初の一個だけに反応する条件が派手に最小ケースでヒットした偶然で見つけたのでどっかでミスるかもしれない
        {
            SoundController.Instance.PlaySE(4);
            consumed--;

            // The marker shares the target's parent, because LoadTargets placed it there.
            FlickTarget ft = target.transform.parent.GetComponentInChildren<FlickTarget>();
            if (ft != null)
            {
                ft.SendMessage("StartAnimation");
                shaker.Shake();
            }
        }
    }

    public void OnTargetAnimationFinished(GameObject go)
    {
        // Only registered markers are removed, so repeated calls for the same marker are ignored.
        if (markers_.Contains(go))
        {
            markers_.Remove(go);
            Destroy(go);
        }
    }

    public void OnReadied()
    {
        // Slides the panel in over 0.24 seconds with an ease-out curve, calling OnMoveInCompleted
        // when done.
        TweenAnchor.Tween(gameObject, 0.24f, new Vector4(1, 0.5f, 2, 0.5f), new Vector4(0, 0.5f, 1, 0.5f), TweenMain.Style.Once, TweenMain.Method.EaseOut, OnMoveInCompleted);
    }

    public void OnMoveInCompleted()
    {
    }

    private void OnDirectionFinished()
    {
        // Slides the panel out over 0.24 seconds with an ease-in curve, then OnMoveOutCompleted
        // notifies gameController.
        TweenAnchor.Tween(gameObject, 0.24f, new Vector4(0, 0.5f, 1, 0.5f), new Vector4(-1, 0.5f, 0, 0.5f), TweenMain.Style.Once, TweenMain.Method.EaseIn, OnMoveOutCompleted);
    }

    public void OnMoveOutCompleted()
    {
        gameController.SendMessage("OnDirectionMoveOutCompleted", gameObject);
    }

    public void OnDirectionSucceeded()
    {
        var trigger = DirectionController.Instance.gameObject;

        if (trigger != null)
        {
            var result = new Dictionary<string, object>();
            result.Add("gObj", gameObject);
            // Coins are two per ignited target; for example, four targets pay 8.
            result.Add("coin", igniteCount * COIN_PER_TARGET);
            trigger.SendMessage("OnDirectionSucceeded", result);
        }

        OnDirectionFinished();
    }

    public void OnDirectionFailed()
    {
        var trigger = DirectionController.Instance.gameObject;

        if (trigger != null)
        {
            var result = new Dictionary<string, object>();
            result.Add("gObj", gameObject);
            // A failed round always pays zero coins.
            result.Add("coin", 0);
            trigger.SendMessage("OnDirectionFailed", result);
        }

        OnDirectionFinished();
    }
}
