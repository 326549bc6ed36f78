/*
 * Keeps a single Tutorial instance and exposes static PlayerMove, PlayerLongMove and PlayerWin
 * events for other code to invoke. Start numbers each LevelTutorial by list index and ends them
 * all. It then starts the one for the current level and subscribes to the events. Only tutorial 0
 * reacts: a move advances it from step 0, a long move from step 1 and a win from step 3.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class Tutorial : MonoBehaviour
{
    public static Tutorial instance;

    public static UnityEvent PlayerMove;
    public static UnityEvent PlayerLongMove;
    public static UnityEvent PlayerWin;
    [SerializeField]
    private List<LevelTutorial> levelTutorials;

    LevelTutorial activeTutorial;

    // Use this for initialization
    void Awake()
    {
        // A duplicate destroys its GameObject, yet still runs the lines below, which replace the
        // static events and so drop any listeners added to the previous ones.
        if(instance)
        {
            Destroy(this.gameObject);
        }
        else
        {
            instance = this;
        }

        PlayerMove = new UnityEvent();
        PlayerLongMove = new UnityEvent();
        PlayerWin = new UnityEvent();

       
    }

   
    void Start()
    {
        if(levelTutorials == null)
        {
            levelTutorials = new List<LevelTutorial>();
        }
        // Ids follow list order, so the case 0 branches below apply to whichever tutorial is first
        // in the list.
        for(int i = 0; i < levelTutorials.Count; i++)
        {
            levelTutorials[i].id = i;
            levelTutorials[i].EndTutorial();
        }

        // Levels count from 1, so level 1 uses index 0; the list needs an entry for the current
        // level, and an empty list throws here.
        activeTutorial = levelTutorials[ScenesController.GetCurrentLevel() - 1];
        activeTutorial.StartTutorial();

        
        PlayerMove.AddListener(PlayerMoved);
        PlayerLongMove.AddListener(PlayerLongMoved);
        PlayerWin.AddListener(PlayerWon);
    }

   
    void PlayerMoved()
    {
        switch(activeTutorial.id)
        {
            case 0: //Swipeable
                if(activeTutorial.currentStep == 0)
                {
                    activeTutorial.Next();
                }
                break;
            default:
            break;
        }

    }
    void PlayerLongMoved()
    {
        switch(activeTutorial.id)
        {
            case 0: //Swipeable
                if(activeTutorial.currentStep == 1)
                {
                    activeTutorial.Next();
                }
                break;
            default:
            break;
        }
    }

    void PlayerWon()
    {
        switch(activeTutorial.id)
        {
            case 0: //Swipeable
                // None of these handlers advances tutorial 0 from step 2.
                if(activeTutorial.currentStep == 3)
                {
                    activeTutorial.Next();
                }
                break;
            default:
            break;
        }
    }

}
