/*
 * Parks a bird sprite on a stage background and keeps it hidden, then after a delay plays a random
 * left or right flight with sound and sparkles. Init must run before Update does anything. Init
 * picks the stage, resets the transform and the timer, and hides the bird. Update starts the
 * flight by a per-frame chance once the delay has passed, and CompletedDestroy re-runs Init and
 * returns to the idle animation so the cycle repeats.
 */
using UnityEngine;

public class BlueBird : MonoBehaviour
{
    [SerializeField]
    Animator anima;

    [SerializeField]
    ParticleSystem kirakira;

    GameObject _cachegameobj;

    public GameObject CacheGameObject 
    {
        get 
        {
            if (_cachegameobj == null)
            {
                _cachegameobj = gameObject;
            }
            return _cachegameobj;
        }
    }

    string animakey;

    public int NowStageID { get; private set; }

    StageGroup stage;

    float starttime;

    int rate;

    /// <summary>
    /// -1 marks the PlayerPrefs values as not yet read, so only the first Init of this instance
    /// reads delay (default 10 seconds) and rate (default 100 percent).
    /// </summary>
    float delay = -1;

    public void Init()
    {
        if(stage == null)
        {
            stage = StageGroup.Instance;
        }

        int id = 0;
        // Random.Range on ints excludes the upper bound, so the values 0..59 out of 0..99 pick the
        // current stage 60% of the time; otherwise any group index from 0 to Count-1 is used.
        if(Random.Range(0, 100) < 60)
        {
            id = stage.NowStageID();
        }
        else
        {
            id = Random.Range(0, stage.GroupList.Count);
        }
        NowStageID = id;
        Transform t = transform;
        t.parent = stage.GroupList[id].BackGround;
        t.localPosition = Vector3.right * 5f + Vector3.back * 2f;
        // Resetting to identity also undoes the 180 degree mirror that a left flight applied in
        // the previous cycle.
        t.rotation = Quaternion.identity;
        t.localScale = Vector3.one;

        starttime = Time.timeSinceLevelLoad;

        if (delay < 0f)
        {
            delay = PlayerPrefs.GetFloat("birdupdate", 10);
            rate = PlayerPrefs.GetInt("birdrate", 100);
        }

        CacheGameObject.renderer.enabled = false;
        kirakira.gameObject.SetActive(false);
        isinit = true;
    }

    bool isinit;

    bool isanima;

    void AnimationStart()
    {
        if (CacheGameObject.activeInHierarchy)
        {
            AudioController.Play("鳥");
        }
        animakey = Random.Range(0, 100) < 50 ? "右方向アニメーション" : "左方向アニメーション";
        if (animakey == "左方向アニメーション")
        {
            CacheGameObject.transform.localRotation = Quaternion.Euler(0, 180f, 0);
        }
        CacheGameObject.renderer.enabled = true;
        anima.Play(animakey);
        kirakira.gameObject.SetActive(true);
    }


    void Update()
    {
        if(!isinit)
        {
            return;
        }

        // isanima is cleared only by CompletedDestroy, so the sparkle object is switched off only
        // after a flight has been reset and its particles have stopped.
        if(!isanima && kirakira.gameObject.activeSelf && !kirakira.isPlaying)
        {
            kirakira.gameObject.SetActive(false);
        }

        float nowtime = Time.timeSinceLevelLoad - starttime;
        // This runs every frame, so with rate 100 the flight starts on the first frame after the
        // delay, and with rate 10 each frame has a 10% chance.
        if(nowtime >= delay && Random.Range(0 , 100) < rate && !isanima)
        {
            isanima = true;

            AnimationStart();
        }
    }

    public void CompletedDestroy()
    {
        Init();
        starttime = Time.timeSinceLevelLoad;
        isanima = false;
        anima.Play("待機");
    }
}
