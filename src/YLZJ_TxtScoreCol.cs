/*
 * Floating score text from the "UIPool" pool. Each enable schedules a despawn 0.7 s later.
 * ObjMonve cancels that and tweens local Y to 1 over 0.8 s, then despawns. Active writes "$+"
 * followed by the score.
 */
using DG.Tweening;
using DG.Tweening.Plugins;
using PathologicalGames;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class YLZJ_TxtScoreCol : MonoBehaviour
{
    void Start()
    {

    }
    private void OnEnable()
    {
        Invoke("YinCang", 0.7f);
    }
    public void ObjMonve()
    {
        print(transform.position.y);
        CancelInvoke("YinCang");
        transform.DOLocalMoveY(1f, 0.8f).OnComplete(() =>
        {
            YinCang();
        }
         );
    }
    public void Active(int score)
    {
        transform.GetComponent<Text>().text = "$+" + score;
    }

    void YinCang()
    {
        PoolManager.Pools["UIPool"].Despawn(transform);
    }
    // Update is called once per frame
    void Update()
    {

    }
}
