/*
 * End-of-round score screen. Start turns happiness into bonus points and applies a level
 * multiplier. Update then counts score, happy, bonus and total up in turn, each starting only
 * after the previous one finishes. When the total is done and beats the stored best, the new best
 * is saved and the best and leaderboard animations fire.
 */
using UnityEngine;

public class statistics : MonoBehaviour
{

    public TextMesh tscore, thappy, tbonus, ttotal, tbestcore;
    public GameObject gbest, blb_leaderboard;
    float score, happy, bonus, total, bestscore;
    bool bscore, bhappy, bbonus, btotal;
    int sbestscore;
    bool savemoneyc;
    void Start()
    {
        sbestscore = PlayerPrefs.GetInt("bestscore");
        tbestcore.text = "Best: " + sbestscore;
        // Each happy point is worth 10 and is added to bonus before the multiplier; e.g. happy 3
        // and bonus 20 give 50, then 65 on level1.
        game.happy = game.happy * 10;
        game.bonus = game.bonus + game.happy;
        if (game.level == "level2")
            game.bonus = (int)(game.bonus * 1.2f);
        if (game.level == "level1")
            game.bonus = (int)(game.bonus * 1.3f);
        if (game.level == "level3")
            game.bonus = (int)(game.bonus * 1.4f);

    }
    void Update()
    {
        // Adds the target divided by 1.02 each second, so every counter needs about 1.02 seconds
        // whatever its size; a target of 0 is reached on the first frame.
        score = score + game.score / 1.02f * Time.deltaTime;
        tscore.text = ((int)(score)).ToString();
        if (score >= game.score)
        {
            bscore = true;
        }
        if (bscore)
        {
            score = game.score;
            tscore.text = ((int)(score)).ToString();
            happy = happy + game.happy / 1.02f * Time.deltaTime;
            thappy.text = ((int)(happy)).ToString();
            if (happy >= game.happy)
            {
                bhappy = true;
            }
        }
        if (bhappy)
        {
            happy = game.happy;
            thappy.text = ((int)(happy)).ToString();
            bonus = bonus + (game.bonus / 1.02f * Time.deltaTime);
            tbonus.text = "Bonus: " + ((int)(bonus)).ToString();
            if (bonus >= game.bonus)
            {
                bbonus = true;
                // The total is set only here, once the bonus has finished counting.
                game.total = game.bonus + game.score;
            }

        }
        if (bbonus)
        {
            bonus = game.bonus;
            tbonus.text = "Bonus: " + ((int)(bonus)).ToString();
            total = total + (game.total / 1.02f * Time.deltaTime);
            ttotal.text = "Total: " + ((int)(total)).ToString();
            if (total >= game.total)
            {
                btotal = true;
                total = game.total;
            }
        }
        if (btotal)
        {
            total = game.total;
            ttotal.text = "Total: " + ((int)(total)).ToString();
            // Compared with the best read at Start; the new total is saved under bestscore and
            // replaces the label text.
            if (game.total > sbestscore)
            {
                gbest.GetComponent<Animator>().SetTrigger("on");
                PlayerPrefs.SetInt("bestscore", game.total);
                tbestcore.text = "New best: " + game.total;
                blb_leaderboard.GetComponent<Animator>().SetTrigger("on");
            }
        }
    }
}
