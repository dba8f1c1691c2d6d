/*
 * Runs a two-customer food-truck level: customers walk into slot 0 or 1 and order a burger or hot
 * dog plus juice, and the player drags items onto two plates, grills meat, fills juice and drags
 * finished plates and cups to the customers. Dragged objects carry an id after the first '-' in
 * their name, which the begin-drag handlers parse into CurDragId, and the end-drag handlers test
 * distance to plates, grill, customers or dustbin to decide the outcome. SetToppings builds plates
 * under per-dish rules, finalPlateCheck and finalJuiceserve set per-slot served flags, and
 * finalDishCheck sends a customer away once both are set; the walk-out calls newCharEntry again.
 * While IsHandStart is false a scripted two-customer tutorial runs with a hand pointer, then
 * normal play with patience bars runs until five customers are served and both slots are empty.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ZooFoodTruck : MonoBehaviour
{
    /// <summary>
    /// Customer objects for slot 0 and slot 1; slot 0 stops at MidPos and slot 1 at Endpos, and
    /// JuiceEndDrag and FinalPlateEndDrag test drops against their positions.
    /// </summary>
    public GameObject[] Charecters;
    public SettingsManager settingsMngr;

    /// <summary>
    /// Dishpopup holds one order bubble per customer slot. CheckTopsPop is used with index 0 and 2
    /// for plate 0's burger and hot dog checklists and 1 and 3 for plate 1's, in PlateReset,
    /// toppingsCheckPopup and checkTick.
    /// </summary>
    public GameObject[] Dishpopup, CheckTopsPop;
    public GameObject[] Burger;
    public GameObject[] HotDog;
    /// <summary>
    /// One tick per customer slot, shown when that slot's food or juice is accepted and hidden
    /// again in charecterExit.
    /// </summary>
    public GameObject[] FoodTick;
    public GameObject[] juicetick;
    /// <summary>
    /// Checklist ticks indexed by item id: P1 for plate 0, P2 for plate 1, B for burger plates and
    /// H for hot dog plates. Entries may be null for ids outside that dish, so the loops over them
    /// check for null.
    /// </summary>
    public GameObject[] P1Btick;
    public GameObject[] P2Btick;
    public GameObject[] P1Htick;
    public GameObject[] P2Htick;
    public GameObject[] randPopupDishes;
    public GameObject [] randomDishes1;
    public GameObject[] randomDishes2;
    public GameObject[] juiceOrder;
    
    /// <summary>
    /// Indexed by item id; a non-null entry is what DishBeginDrag moves instead of the pressed
    /// object.
    /// </summary>
    public GameObject[] RecipeHit;
    public GameObject CurObj, arrow1;
    public GameObject[] plate;
    public GameObject[] plate1Objects;
    public GameObject[] plate2Objects;
    /// <summary>
    /// One cooked-meat object per grill; its first two children carry the cooking sprites and
    /// StartMeatFry renames it to Cook-&lt;id&gt;-&lt;grill&gt;.
    /// </summary>
    public GameObject[] cook;
    /// <summary>
    /// Loader and Bar are the fry progress display per grill; CharLoader and CharBar are the
    /// patience display per customer slot, used only outside the tutorial.
    /// </summary>
    public GameObject[] Loader;
    public GameObject[] Bar;
    public GameObject[] CharLoader;
    public GameObject[] CharBar;
    public GameObject character, juiceCup, charecterFacehit, juiceParticle;
    public GameObject startPos, MidPos, Endpos, finalEndpos, DragRecipe;
    /// <summary>
    /// Item buttons for the two tutorial hand paths, indexed by handStep; the tutorial locks a
    /// whole array at the start of an order and unlocks entries one at a time as the hand moves on.
    /// </summary>
    public GameObject[] DishesOrder,DishesOrder1;

    public GameObject[] DogmeatEndpos;
    
    public GameObject GrillHit;
    public GameObject dustbinhit;

    public GameObject arrow, hand, juicebutton, juiceloader, juicebar, nextBtn, hAd,moreBtn;

    public Sprite[] DargRecipeSpr;
    public Sprite[] CharSpr;
    public Sprite[] ToppingSpr;
    public Sprite[] ToppingSpr2;
    public Sprite[] CookSpr;
    
    public int maxCount = 1;
    /// <summary>
    /// Number of served customers after which newCharEntry stops spawning; charcurCount counts only
    /// served customers, so one that times out does not use up a place.
    /// </summary>
    private int CharMaxCount = 5;

    public int[] DefaultBurgerOrder;
    public int[] DefaultHotDogOrder;
    /// <summary>
    /// Order per customer slot: 0 for burger, 1 for hot dog, compared in finalPlateCheck with the
    /// base id in slot 0 of the plate.
    /// </summary>
    public int[] curRecipeOder;
    /// <summary>
    /// Item ids on each plate in drop order. Slot 0 holds the base (0 or 1) whenever the plate is
    /// not empty, because SetToppings refuses anything else on an empty plate; PlateReset fills all
    /// slots with 99.
    /// </summary>
    public int[] plate1Ids;
    public int[] plate2Ids;
    /// <summary>
    /// Item id parsed from the dragged object's name, or the plate index while a finished plate is
    /// dragged.
    /// </summary>
    public int CurDragId;
    /// <summary>
    /// Index of the next free object and id slot on each plate, which is also the number of items
    /// placed.
    /// </summary>
    public int plate1count, plate2count, tempcount;
    /// <summary>
    /// Served customers; in the tutorial it also picks the recipe and the start of the hand path.
    /// </summary>
    private int charcurCount;

    /// <summary>
    /// Per plate, whether a base (id 0 or 1) is already on it, so a second base is refused.
    /// </summary>
    public bool[] IsBunonplate;
    /// <summary>
    /// Per grill, busy from GrillMeat until meatGrillReset frees it.
    /// </summary>
    public bool[] GrillStatus;
    /// <summary>
    /// Per customer slot, whether a customer occupies it; newCharEntry only fills free slots.
    /// </summary>
    public bool[] CharOnScreen = new bool[2];
    public bool[] IsCharecterExit;
    public bool[] IsJuiceGiven;
    public bool[] IsFoodServed;

    Transform TempParent;

    /// <summary>
    /// juicecount toggles 0/1 between juicer presses, juicefilledCount counts presses since the
    /// last served cup, charCount alternates 0/1 per exit, and finalCharcount walks through
    /// charSprOrder.
    /// </summary>
    int tempIndex, charCount, juicecount, finalCharcount , juicefilledCount;

    public int[] RandArry;
    private int[] charSprOrder = new int[4];
    /// <summary>
    /// isPlateDrag is raised by FinalPateBeginDrag and lets ids 10 and 11 follow the pointer in
    /// DishOnDrag.
    /// </summary>
    bool isPlateDrag, IsWrng;
    Vector3 Pos;

    /// <summary>
    /// IsHandStart false means the tutorial is running. firststep records that the tutorial
    /// customer's first topping has been placed; PlateReset and charecterExit clear it.
    /// </summary>
    public bool IsHandStart, firststep;

    /// <summary>
    /// Once set, the dustbin hint in finalPlateCheck is not shown again; only the tutorial sets it.
    /// </summary>
    public bool isdustbinvars;

    /// <summary>
    /// Hand pointer anchors indexed by handStep: itemstartpos with itemEndpos for the first
    /// tutorial customer, dogmeatArr with itemEndpos or DogmeatEndpos for later steps;
    /// itemstartpos[9] also starts the dustbin hint.
    /// </summary>
    public GameObject[] itemstartpos;
    public GameObject[] itemEndpos;
    public GameObject[] dogmeatArr;

    /// <summary>
    /// Hand target saved by OrderPopUp1 and used by SetGrilledMeatToppings to point from the cooked
    /// meat to it.
    /// </summary>
    GameObject platevar;
    /// <summary>
    /// True for the first tutorial customer; charecterExit clears it in the tutorial, switching the
    /// hand to the dogmeatArr path.
    /// </summary>
    public bool SecondVar = true;

    /// <summary>
    /// Current position along the tutorial hand path.
    /// </summary>
    int handStep, tempval;

    /// <summary>
    /// The juicer button starts locked; FinalPlateEndDrag unlocks it when a plate reaches a
    /// customer. In the tutorial all item buttons start locked so OrderPopUp1 can unlock one at a
    /// time. The loop indexes juiceOrder by Dishpopup's length, so juiceOrder needs at least as
    /// many entries.
    /// </summary>
    void Start()
    {
        juicebutton.EnableDrag(false);
        hand.SetActive(false);

        charSprOrder.GenerateRandArray(charSprOrder.Length);

        for (int i = 0; i < Dishpopup.Length; i++)
        {
            Dishpopup[i].SetActive(false);
            juiceOrder[i].SetActive(false);
        }

        if (!IsHandStart)
        {
            DishesOrder.EnableDrag(false);
            DishesOrder1.EnableDrag(false);
        }
        InitLevel();
    }

    /// <summary>
    /// The id arrays match the plate object counts so each placed object has an id slot; resetting
    /// both plates fills them with 99 before the first customer, invoked after a random 0.5 to 1.5
    /// seconds.
    /// </summary>
    void InitLevel()
    {
        plate1Ids = new int[plate1Objects.Length];
        plate2Ids = new int[plate2Objects.Length];
        
        PlateReset(0);
        PlateReset(1);

        Invoke("newCharEntry", Random.Range(0.5f, 1.5f));

    }

    /// <summary>
    /// Runs when slot 0's customer reaches MidPos, being the name passed to moveTo in newCharEntry.
    /// It shows the order bubble and picks the dish; outside the tutorial it starts the patience
    /// bar, and in the tutorial it points the hand at the first item.
    /// </summary>
    void OrderPopUp1()
    {
        for (int i = 0; i < randomDishes1.Length; i++)
        {
            randomDishes1[i].SetActive(false);
        }

        Dishpopup[0].SetActive(true);
        Dishpopup[0].popUp(0, 1, 1);
        
        if (IsHandStart)
        {
            CharLoader[0].SetActive(true);
            CharBar[0].SetActive(true);
            CharBar[0].SetScale(1, 1, 1);
            iTween.Stop(CharBar[0]);
            // The bar goes from full width toward 0 with 50 passed as its time and names
            // charecterExit(0) for the end, so an unserved customer leaves. Stopping the running
            // tween first keeps an old bar from racing the new one.
            CharBar[0].scaleTo(0, 1, 1, 50, gameObject,"charecterExit",0);

            print(CharBar[0]);
        }
        
        // Random.Range with ints excludes the upper bound, so rand is 0 or 1. In the tutorial the
        // served count picks it instead: the first customer gets 0 (burger) and the second 1 (hot
        // dog).
        int rand = Random.Range(0, 2);
        if (!IsHandStart)
        {
            rand = charcurCount;
        }

        curRecipeOder[0] = rand;
        randomDishes1[rand].SetActive(true);
        juiceOrder[0].SetActive(true);

        
        if (!IsHandStart)
        {
           
            if (SecondVar)
            {
                print("Come new--------------------");
                DishesOrder.EnableDrag(false);

                // handStep starts at the served count, 0 for the first tutorial customer and 1 for
                // the second, and only that one item button is unlocked.
                handStep = charcurCount;
               
                hand.arrowhandAnim(itemstartpos[handStep], itemEndpos[handStep], 1);
                DishesOrder[handStep].EnableDrag(true);
                platevar = itemEndpos[handStep];
            }
            else
            {
                // The second tutorial customer's hand starts from dogmeatArr and unlocks entries
                // of DishesOrder1 instead.
                DishesOrder1.EnableDrag(false);

               handStep = charcurCount;
                

               print("Come new---------------222222222222222-----" + handStep);

                hand.arrowhandAnim(dogmeatArr[handStep], itemEndpos[handStep], 1);
                DishesOrder1[handStep].EnableDrag(true);
                platevar = itemEndpos[handStep];

            }
        }



    }

    /// <summary>
    /// Slot 1's counterpart of OrderPopUp1, run when that customer reaches Endpos; it has no
    /// tutorial branch because the tutorial only fills slot 0.
    /// </summary>
    void OrderPopUp2()
    {
        for (int i = 0; i < randomDishes2.Length; i++)
        {
            randomDishes2[i].SetActive(false);
        }

        Dishpopup[1].SetActive(true);
        Dishpopup[1].popUp(0, 1, 1);

        if (IsHandStart)
        {
            CharLoader[1].SetActive(true);
            CharBar[1].SetActive(true);
            CharBar[1].SetScale(1, 1, 1);
            iTween.Stop(CharBar[1]);
            CharBar[1].scaleTo(0, 1, 1, 50, gameObject, "charecterExit", 1);

            print(CharBar[1]);
        }


        int rand = Random.Range(0, 2);
        curRecipeOder[1] = rand;
        randomDishes2[rand].SetActive(true);
        juiceOrder[1].SetActive(true);
        
    }

    /// <summary>
    /// Brings one customer into a free slot. It is invoked from InitLevel, rescheduled by itself
    /// and named as the walk-out callback in charecterExit. Once CharMaxCount customers are served
    /// it spawns no more and instead finishes the level when both slots are empty.
    /// </summary>
    void newCharEntry()
    {
        if (charcurCount < CharMaxCount)
        {
            int rand = Random.Range(0, 2);
            // The tutorial only ever uses slot 0.
            if (!IsHandStart)
            {
                rand = 0;
            }

            // Loops until it finds a free slot. The caller must make sure at least one slot is
            // free; with both slots taken this never ends, so filling the last free slot below
            // cancels any pending entry.
            while (CharOnScreen[rand])
            {
                rand = Random.Range(0, 2);
            }

            // Slot 1 walks to Endpos and slot 0 to MidPos; the named method, OrderPopUp2 or
            // OrderPopUp1, shows the order on arrival.
            if (rand == 1)
            {
                // charSprOrder is a shuffled order of 4 sprite indices. finalCharcount goes 0..3
                // and then reshuffles, so four customers in a row never repeat a look.
                Charecters[rand].SetSprite(CharSpr[charSprOrder[finalCharcount]]);
                Charecters[rand].moveTo(Charecters[rand], Endpos, 1, gameObject, "OrderPopUp2");
                CharOnScreen[rand] = true;
            }
            else
            {
                Charecters[rand].SetSprite(CharSpr[charSprOrder[finalCharcount]]);
                Charecters[rand].moveTo(Charecters[rand], MidPos, 1, gameObject, "OrderPopUp1");
                CharOnScreen[rand] = true;
            }

            // In the tutorial the next customer comes only when this one has walked off.
            if ((CharOnScreen[0] && CharOnScreen[1]) || !IsHandStart)
            {
                CancelInvoke("newCharEntry");
            }
            else
            {
                // A slot is still free in normal play, so another customer is tried in 2 to 3
                // seconds.
                Invoke("newCharEntry", Random.Range(2f, 3f));
            }

            if (finalCharcount < 3)
            {
                finalCharcount++;
            }
            else
            {
                finalCharcount = 0;
                charSprOrder.GenerateRandArray(charSprOrder.Length);
            }
        }
        else
        {

            // With a customer still present, that customer's exit later calls this method again
            // and finishes the level then.
            if (!CharOnScreen[0] && !CharOnScreen[1])
            {
                LevelFinished();
            }
        }
        print("cusomer entry");
    }

    /// <summary>
    /// Clears plate 0 or 1: all slots go to 99, counts and bun flags are cleared and checklist
    /// popups are hidden. plate == 3 instead resets the juice state. Any value also resets the tutorial
    /// step while the tutorial runs.
    /// </summary>
    void PlateReset(int plate)
    {
        if (plate == 0)
        {
            for (int i = 0; i < plate1Objects.Length; i++)
            {
                plate1Objects[i].SetActive(false);
            }

            for (int i = 0; i < plate1Ids.Length; i++)
            {
                plate1Ids[i] = 99;
            }

            for (int i = 0; i < P1Btick.Length; i++)
            {
                if (P1Btick[i]!=null)
                {
                    P1Btick[i].SetActive(false);
                }
                
            }
            // Scale 0 hides the checklist; toppingsCheckPopup tests scale x == 0 to know it may
            // pop it up again.
            CheckTopsPop[0].SetScale(0, 0, 0);

            for (int i = 0; i < P1Htick.Length; i++)
            {
                if (P1Htick[i] != null)
                {
                    P1Htick[i].SetActive(false);
                }
            }
            CheckTopsPop[2].SetScale(0, 0, 0);

            if (IsFoodServed[0] && IsJuiceGiven[0])
            {
                IsFoodServed[0] = false;
            }

            plate1count = 0;
            IsBunonplate[0] = false;
        }

        if (plate == 1)
        {
            for (int i = 0; i < plate2Objects.Length; i++)
            {
                plate2Objects[i].SetActive(false);
            }

            for (int i = 0; i < plate2Ids.Length; i++)
            {
                plate2Ids[i] = 99;
            }
            for (int i = 0; i < P2Btick.Length; i++)
            {
                if (P2Btick[i] != null)
                { 
                    P2Btick[i].SetActive(false);
                }
            }

            CheckTopsPop[1].SetScale(0, 0, 0);

            for (int i = 0; i < P2Htick.Length; i++)
            {
                if (P2Htick[i] != null)
                {
                    P2Htick[i].SetActive(false);
                }
            }
            CheckTopsPop[3].SetScale(0, 0, 0);

            if (IsFoodServed[1] && IsJuiceGiven[1])
            {
                IsFoodServed[1] = false;
            }

            plate2count = 0;
            IsBunonplate[1] = false;
        }
        if(plate == 3)
        {
            juicefilledCount = 0;
            IsJuiceGiven[0] = false;
            IsJuiceGiven[1] = false;
        }
        // In the tutorial any reset, including the one after a served plate, rewinds handStep to 0
        // and clears firststep, so the next drop goes through the first-step branch of SetToppings
        // again.
        if (!IsHandStart)
        {
            handStep = 0;
            firststep = false;

        }
      
    }

    /// <summary>
    /// Frees a grill after its meat lands on a plate or in the dustbin: hides both cooking children
    /// and locks the meat until SetGrilledMeatToppings unlocks it after the next fry.
    /// </summary>
    void meatGrillReset(int grill)
    {
        GrillStatus[grill] = false;
        cook[grill].transform.GetChild(0).gameObject.SetActive(false);
        cook[grill].transform.GetChild(1).gameObject.SetActive(false);

        cook[grill].EnableDrag(false);
    }

    #region BurgerProcess
    /// <summary>
    /// The id is the text after the first dash: a name such as X-5 gives CurDragId 5. A name
    /// without a dash leaves Split with one element, and the [1] index throws.
    /// </summary>
    public void DishBeginDrag(GameObject obj)
    {
        if (hand != null)
        {
            hand.HideHand();
        }

        CurDragId = int.Parse(obj.name.Split('-')[1]);

        // A non-null RecipeHit entry is dragged instead of the pressed object, after taking the
        // DargRecipeSpr sprite for that id.
        if (RecipeHit[CurDragId] != null)
        {
            CurObj = RecipeHit[CurDragId];
            RecipeHit[CurDragId].SetSprite(DargRecipeSpr[CurDragId]);
        }
        else
        {
            CurObj = obj;
        }


        CurObj.SetActive(true);
        // The parent and sibling index are saved so DishEndDrag can put the object back in its
        // exact place. Pos is a world position, which SetParent keeps by default.
        TempParent = CurObj.transform.parent;
        tempIndex = CurObj.transform.GetSiblingIndex();
        CurObj.transform.SetParent(startPos.transform);

        Pos = CurObj.transform.position;
    }

    public void DishOnDrag()
    {
        // Ids 10 and 11 move only while isPlateDrag is set. The z of 100 is the distance in front
        // of the camera at which the pointer point is placed.
        if (CurDragId == 10 || CurDragId == 11)
        {
            if (isPlateDrag)
            {
                CurObj.transform.position = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 100));
            }
        }
        else
        {
            CurObj.transform.position = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 100));
        }
    }

    public void DishEndDrag()
    {
       
        // Ids 10 and 11 never drop anything here. Ids 5 and 6 are raw meat for the grill, within 2
        // units; any other id is a topping for a plate, within 0.8.
        if (CurDragId != 10 && CurDragId != 11)
        {
            if (CurDragId != 5 && CurDragId != 6)
            {
                for (int i = 0; i < plate.Length; i++)
                {
                    float distance = Vector3.Distance(CurObj.transform.position, plate[i].transform.position);

                    if (distance < 0.8f)
                    {
                        settingsMngr.DropSnd();

                        // Until the tutorial's first topping is placed, a drop on either plate
                        // goes to plate 0.
                        if (!IsHandStart && !firststep)
                        {
                            SetToppings(0);
                            toppingsCheckPopup(0);
                        }
                        else
                        {
                            SetToppings(i);
                            toppingsCheckPopup(i);
                        }


                            // Stops at the first plate in range so one drop never fills two
                            // plates.
                            break;
                    }
                }
            }
            else
            {
                float distance = Vector3.Distance(CurObj.transform.position, GrillHit.transform.position);

                if (distance < 2f)
                {
                    settingsMngr.DropSnd();
                    GrillMeat(CurDragId);
                }
            }
        }

        if (isPlateDrag)
        {
            isPlateDrag = false;
        }
        // Whatever the drop did, the object returns to its saved parent, order and position.
        CurObj.transform.SetParent(TempParent);
        CurObj.transform.SetSiblingIndex(tempIndex);
        CurObj.transform.position = Pos;

        // The dragged object is hidden after the drop except for id 9, which stays visible.
        if (CurDragId != 9)
        {
            CurObj.SetActive(false);
        }
    }

    #endregion BurgerProcess
    #region Juicer

    /// <summary>
    /// A full cup takes two presses: the first starts filling (juicecount 0 to 1), the second stops
    /// it and unlocks the cup (back to 0). Each press adds 1 to juicefilledCount, so a finished cup
    /// reads 2, which finalJuiceserve requires. The button is locked on each press and unlocked
    /// after the first only when the fill bar ends in ArrowShw.
    /// </summary>
    public void StartJuicer()
    {
        settingsMngr.BtnClickSnd();
        juicebutton.EnableDrag(false);
        arrow.SetActive(false);
        if (juicecount == 0)
        {
            juiceloader.SetActive(true);
            juicebar.SetScale(0, 1, 1);
            // The bar fills from 0 to full width with 2 passed as its time and names ArrowShw for
            // the end.
            juicebar.scaleTo(1, 1, 1, 2,gameObject,"ArrowShw");
            juiceCup.EnableDrag(false);
            juiceParticle.SetActive(true);
            juicecount = 1;
            print("PressedON" + juicecount);
            juicefilledCount++;
            
            settingsMngr.PlayParticleSnd(3);


        }
        else
        {
            juiceParticle.SetActive(false);
            juiceCup.EnableDrag(true);

            juicecount = 0;
            print("PressedOFF" + juicecount);
            juicefilledCount++;

            if (!IsHandStart)
            {
                // In the tutorial the hand then points from the cup to customer slot 0.
                hand.arrowhandAnim(juiceCup, Charecters[0], 1);
            }
        }
    }

    /// <summary>
    /// Ends the fill: stops the sound, empties and hides the bar, hides the particles and unlocks
    /// the button for the stop press.
    /// </summary>
    void ArrowShw()
    {
        arrow.SetActive(true);
        settingsMngr.StopSounds();
        juicebar.SetScale(0, 1, 1);
        juiceloader.SetActive(false);
        juiceParticle.SetActive(false);
        juicebutton.EnableDrag(true);
    }
    #endregion Juicer



    #region GrillProcess
    /// <summary>
    /// Uses the first free grill. If both are busy the meat is ignored; meatId is not used.
    /// </summary>
    void GrillMeat(int meatId)
    {
        if (!GrillStatus[0])
        {
            GrillStatus[0] = true;
            StartMeatFry(0);
        }
        else if (!GrillStatus[1])
        {
            GrillStatus[1] = true;
            StartMeatFry(1);
        }
    }

    /// <summary>
    /// Hides the grill's progress bar and puts it back to empty width so the next fry starts from
    /// 0; ResetLoader1 does the same for grill 1.
    /// </summary>
    void ResetLoader0()
    {
        Loader[0].SetActive(false);
        Bar[0].SetActive(false);
        Bar[0].SetScale(0, 1, 1);

    }
    void ResetLoader1()
    {
        Loader[1].SetActive(false);
        Bar[1].SetActive(false);
        Bar[1].SetScale(0, 1, 1);
    }
    /// <summary>
    /// Stops the patience tween before hiding, so a bar cleared early does not go on to call
    /// charecterExit; scale goes back to full for the next customer.
    /// </summary>
    void ResetCharLoader0()
    {
        iTween.Stop(CharBar[0]);
        CharBar[0].SetActive(false);
        CharBar[0].SetScale(1, 1, 1);
        CharLoader[0].SetActive(false);



    }
    void ResetCharLoader1()
    {
        iTween.Stop(CharBar[1]);
        CharBar[1].SetActive(false);
        CharBar[1].SetScale(1, 1, 1);
        CharLoader[1].SetActive(false);

    }


    /// <summary>
    /// Runs with the grill index when that grill's bar fills in StartMeatFry. It unlocks the cooked
    /// meat and hides the bar; in the tutorial grill 0 then points the hand from the meat to
    /// platevar and advances handStep.
    /// </summary>
    void SetGrilledMeatToppings(int grill)
    {
        cook[grill].EnableDrag(true);

        if (grill == 0)
        {
            ResetLoader0();

           
            
            if(!IsHandStart)
            {
                hand.arrowhandAnim(cook[grill], platevar, 1);
                handStep++;
            }
        }
        else
        {
            ResetLoader1();
        }
    }

    /// <summary>
    /// tempId maps meat ids to CookSpr pairs: id 5 gives tempId 0 and sprites 0 and 1; id 6 gives
    /// tempId 1 and, with the +1 offset, sprites 2 and 3. Both grills run the same steps, and the
    /// bar completing calls SetGrilledMeatToppings with the grill index.
    /// </summary>
    void StartMeatFry(int grill)
    {

        int tempId = CurDragId - 5;

        hand.HideHand();
        foreach (Transform part in cook[grill].transform) part.gameObject.SetActive(true);

        if (grill == 0)
        {
            if (CurDragId == 5)
            {
                cook[0].transform.GetChild(0).gameObject.SetSprite(CookSpr[tempId]);
                cook[0].transform.GetChild(1).gameObject.SetSprite(CookSpr[tempId + 1]);
                Loader[0].SetActive(true);
                Bar[0].SetActive(true);
                Bar[0].scaleTo(1, 1, 1, 3, gameObject, "SetGrilledMeatToppings", grill);
            }
            else
            {
                cook[0].transform.GetChild(0).gameObject.SetSprite(CookSpr[tempId + 1]);
                cook[0].transform.GetChild(1).gameObject.SetSprite(CookSpr[tempId + 2]);
                Loader[0].SetActive(true);
                Bar[0].SetActive(true);
                Bar[0].scaleTo(1, 1, 1, 3, gameObject, "SetGrilledMeatToppings", grill);
            }
            // The name encodes item and grill, e.g. Cook-6-1: MeatBeginDrag reads part 1 back as
            // CurDragId, and MeatEndDrag and SetToppings read part 2 to free the right grill.
            cook[0].name = "Cook-" + CurDragId + "-0";
            cook[0].SetActive(true);
            cook[0].transform.GetChild(1).gameObject.FadeTo(0, 1, 3);
        }
        if (grill == 1)
        {
            
            if (CurDragId == 5)
            {
                cook[1].transform.GetChild(0).gameObject.SetSprite(CookSpr[tempId]);
                cook[1].transform.GetChild(1).gameObject.SetSprite(CookSpr[tempId + 1]);
                Loader[1].SetActive(true);
                Bar[1].SetActive(true);
                Bar[1].scaleTo(1, 1, 1, 3, gameObject, "SetGrilledMeatToppings", grill);
            }
            else
            {
                

                cook[1].transform.GetChild(0).gameObject.SetSprite(CookSpr[tempId + 1]);
                cook[1].transform.GetChild(1).gameObject.SetSprite(CookSpr[tempId + 2]);
                Loader[1].SetActive(true);
                Bar[1].SetActive(true);
                Bar[1].scaleTo(1, 1, 1, 3, gameObject, "SetGrilledMeatToppings", grill);
            }

            cook[1].name = "Cook-" + CurDragId + "-1";
            cook[1].SetActive(true);
            cook[1].transform.GetChild(1).gameObject.FadeTo(0, 1, 3);
        }

    }

    /// <summary>
    /// The cooked meat itself is dragged, with no reparenting; only its position is saved.
    /// </summary>
    public void MeatBeginDrag(GameObject obj)
    {
        if (hand != null)
        {
            hand.HideHand();
        }

        CurObj = obj;
        Pos = CurObj.transform.position;

        CurDragId = int.Parse(CurObj.name.Split('-')[1]);
    }

    public void MeatOnDrag()
    {
        CurObj.transform.position = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 100));
    }

    public void MeatEndDrag()
    {
        // Each plate within 0.8 is offered the meat through SetToppings, which frees the grill
        // when it accepts.
        for (int i = 0; i < plate.Length; i++)
        {
            float distance = Vector3.Distance(CurObj.transform.position, plate[i].transform.position);

            if (distance < 0.8f)
            {
                SetToppings(i);
                // An accepted meat has freed its grill; a refused one goes back to its slot.
                if (!GrillStatus[int.Parse(CurObj.name.Split('-')[2])])
                {
                    CurObj.SetActive(false);
                    settingsMngr.DropSnd();
                }
            }
        }
        // Dropping within 1.5 of the dustbin discards the meat and frees its grill; the object
        // returns to its saved position in every case.
        float distance2 = Vector3.Distance(CurObj.transform.position, dustbinhit.transform.position);

        if (distance2 < 1.5f)
        {
            meatGrillReset(int.Parse(CurObj.name.Split('-')[2]));
        }

        CurObj.transform.position = Pos;
        
    }
    #endregion GrillProcess


    #region Juice

    /// <summary>
    /// CurDragId now holds the cup's id; the cup is dragged in place without reparenting.
    /// </summary>
    public void BeginJuiceDrag(GameObject obj)
    {
        if (hand != null)
        {
            hand.HideHand();
        }

        CurObj = obj;
        Pos = CurObj.transform.position;
        CurDragId = int.Parse(CurObj.name.Split('-')[1]);

    }

    public void JuiceOnDrag()
    {
        CurObj.transform.position = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 100));
    }

    /// <summary>
    /// A cup released within 2 of a customer is offered to that slot; finalJuiceserve accepts it
    /// only after a full fill. In normal play the juicer is unlocked and reset for the next cup
    /// even when the offer is refused. The cup always returns to its start.
    /// </summary>
    public void JuiceEndDrag()
    {
        for (int i = 0; i < Charecters.Length; i++)
        {
            float distance = Vector3.Distance(CurObj.transform.position, Charecters[i].transform.position);

            if (distance < 2f)
            {
                settingsMngr.RevealSnd();
                print("finalJuiceServe/" + i);
                if (IsHandStart)
                {
                    juicebutton.EnableDrag(true);
                    juicecount = 0;

                }
                
                finalJuiceserve(i);
            }
        }
        CurObj.transform.position = Pos;
    }

    #endregion Juice
    #region Final Plate
    /// <summary>
    /// Finished plates carry their plate index (0 or 1) after the first dash, so CurDragId is a
    /// plate index here for finalPlateCheck and PlateReset. isPlateDrag is raised only when the
    /// first child of the plate's first child is active.
    /// </summary>
    public void FinalPateBeginDrag(GameObject obj)
    {
        if (hand != null)
        {
            hand.HideHand();
        }

        CurObj = obj;
        CurDragId = int.Parse(CurObj.name.Split('-')[1]);
        Pos = CurObj.transform.position;
        if (CurDragId == 0 || CurDragId == 1)
        {
            if (CurObj.transform.GetChild(0).GetChild(0).gameObject.activeSelf)
            {
                isPlateDrag = true;
            }
        }

    }

    public void FinalPlateOnDrag()
    {
        CurObj.transform.position = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 100));
    }

    /// <summary>
    /// A plate within 3 of a customer is checked against that slot and unlocks the juicer whatever
    /// the result. Within 3 of the dustbin the plate is emptied. It returns to its start position
    /// in all cases, since accepted food empties the plate rather than moving it.
    /// </summary>
    public void FinalPlateEndDrag()
    {
        for (int i = 0; i < Charecters.Length; i++)
        {
            float distance = Vector3.Distance(CurObj.transform.position, Charecters[i].transform.position);

            if (distance < 3)
            {
                print("Charect" + i);
                juicebutton.EnableDrag(true);
                if (!IsHandStart)
                {
                    arrow.SetActive(true);
                }

                finalPlateCheck(i);
            }
            if (isPlateDrag)
            {
                isPlateDrag = false;
            }
        }

        float distance2 = Vector3.Distance(CurObj.transform.position, dustbinhit.transform.position);

        if (distance2 < 3f)
        {
            PlateReset(CurDragId);
        }

        CurObj.transform.position = Pos;

    }
    #endregion Final Plate

    /// <summary>
    /// The customer in slot leaves, served or timed out. It clears that slot's flags and ticks, and the
    /// walk-out callback spawns the next customer.
    /// </summary>
    void charecterExit(int slot)
    {
        // In the tutorial the next customer follows the dogmeatArr hand path and starts again at
        // the first step.
        if (!IsHandStart)
        {
            firststep = false;
            SecondVar = false;
        }

        if (slot == 0)
        {
            CharLoader[slot].SetActive(false);
            ResetCharLoader0();

            Dishpopup[slot].popUp(1, 0, 1);
            CharOnScreen[slot] = false;
            
                // Slot 0 walks back to startPos and slot 1 on to finalEndpos; both name
                // newCharEntry for arrival, so each exit asks for a new customer.
                Charecters[slot].moveTo(Charecters[slot], startPos, 1, gameObject, "newCharEntry");
            IsFoodServed[slot] = false;
            IsJuiceGiven[slot] = false;
            FoodTick[slot].SetActive(false);
            juicetick[slot].SetActive(false);
        }

        else
        {
            CharLoader[slot].SetActive(false);
            ResetCharLoader1();
            Dishpopup[slot].popUp(1, 0, 1);
            CharOnScreen[slot] = false;
            
            Charecters[slot].moveTo(Charecters[slot], finalEndpos, 1, gameObject, "newCharEntry");
            IsFoodServed[slot] = false;
            IsJuiceGiven[slot] = false;
            FoodTick[slot].SetActive(false);
            juicetick[slot].SetActive(false);
        }

        // charCount alternates 0, 1 per exit. In the tutorial the exit seen with charCount 1, the
        // second one, ends it: normal play starts, the served count restarts at 0 so CharMaxCount
        // covers only normal play, and both slots are marked free.
        if(!IsHandStart)
        {
            if(charCount == 1)
            {
                IsHandStart = true;
                charcurCount = 0;
                CharOnScreen[1] = false;
                CharOnScreen[0] = false;
        }
        }

        charCount++;
        if (charCount >=2)
        {
            charCount = 0;
        }
    }

    /// <summary>
    /// Checks the dragged plate (CurDragId 0 or 1) against the customer in slot. Slot 0 of the plate ids
    /// decides the dish: 0 means burger, 1 means hot dog.
    /// </summary>
    void finalPlateCheck(int slot)
    {
        int[] plateIds;

        if (CurDragId == 0)
        {
            plateIds = plate1Ids;
        }
        else
        {
            plateIds = plate2Ids;
        }

        if ((CurDragId == 0 && plate1Ids[0] == 0) || (CurDragId == 1 && plate2Ids[0] == 0))
        {
            int burger0, patty1, cheese2, chesse3, tom4;

            burger0 = 0;
            patty1 = 0;
            cheese2 = 0;
            chesse3 = 0;
            tom4 = 0;
            // SetToppings refuses duplicates, so the five-way sum reaches 5 only when ids 3, 5, 4,
            // 2 and 7 are all present. Example: [0,3,5,4,2,7,...] sums to 5; a plate missing 2
            // sums to 4 and takes the else branch.
            for (int i = 0; i < plateIds.Length; i++)
            {
                if (plateIds[i] == 3)
                {
                    burger0++;
                }

                if (plateIds[i] == 5)
                {
                    patty1++;
                }

                if (plateIds[i] == 4)
                {
                    cheese2++;
                }

                if (plateIds[i] == 2)
                {
                    tom4++;
                }

                if (plateIds[i] == 7)
                {
                    chesse3++;
                }
            }

            if (burger0 + patty1 + cheese2 + chesse3 + tom4 == 5)
            {
                // A complete burger for a customer who ordered the hot dog does nothing; the plate
                // keeps its items.
                if (curRecipeOder[slot] == 0)
                {
                    settingsMngr.RevealSnd();
                    PlateReset(CurDragId);
                    print("G" + slot);
                    FoodTick[slot].SetActive(true);
                    IsFoodServed[slot] = true;
                    finalDishCheck(slot);
                }
            }
            else
            {
                // An incomplete plate hides the arrow and points the hand from itemstartpos[9] to
                // the dustbin; in the tutorial isdustbinvars limits this hint to once, while
                // normal play repeats it on each failed check.
                arrow.SetActive(false);
                if(!isdustbinvars)
                {
                    if (!IsHandStart)
                    {
                        isdustbinvars = true;
                    }

                    hand.arrowhandAnim(itemstartpos[9], dustbinhit, 1);
                }

                
                print("Error");
            }

        }
        else if ((CurDragId == 0 && plate1Ids[0] == 1) || (CurDragId == 1 && plate2Ids[0] == 1))
        {
            int dog0, bun1, onion2, mustard3;

            dog0 = 0;
            bun1 = 0;
            onion2 = 0;
            mustard3 = 0;

            for (int i = 0; i < plateIds.Length; i++)
            {
                if (plateIds[i] == 3)
                {
                    dog0++;
                }

                if (plateIds[i] == 4)
                {
                    bun1++;
                }

                if (plateIds[i] == 6)
                {
                    onion2++;
                }

                if (plateIds[i] == 9)
                {
                    mustard3++;
                }
            }

            // Same test for the hot dog: ids 3, 4, 6 and 9 each appear at most once, so a sum of 4
            // means all are there.
            if (dog0 + bun1 + onion2 + mustard3 == 4)
            {
                if (curRecipeOder[slot] == 1)
                {
                    PlateReset(CurDragId);
                    print("G" + slot);
                    FoodTick[slot].SetActive(true);
                    IsFoodServed[slot] = true;
                    finalDishCheck(slot);
                }
            }
            else
            {
                arrow.SetActive(false);
                print("Error-hotdog");

                if (!isdustbinvars)
                {
                    if (!IsHandStart)
                    {
                        isdustbinvars = true;
                    }

                    hand.arrowhandAnim(itemstartpos[9], dustbinhit, 1);
                }
            }
        }

       
    }

    /// <summary>
    /// juicefilledCount &gt;= 2 means a fill was started and stopped in StartJuicer; a cup dropped
    /// earlier is ignored. The count is zeroed on acceptance so the next customer needs a new fill.
    /// </summary>
    void finalJuiceserve(int slot)
    {
        if (slot == 0 && juicefilledCount >= 2)
        {
            juicetick[0].SetActive(true);
            IsJuiceGiven[0] = true;

            finalDishCheck(0);
            juicefilledCount = 0;
        }

        if (slot == 1 && juicefilledCount >= 2)
        {
            juicetick[1].SetActive(true);
            IsJuiceGiven[1] = true;

            finalDishCheck(1);
            juicefilledCount = 0;
        }
        
    }

    /// <summary>
    /// Runs after either part is accepted; only with both flags set does the served count rise and
    /// the customer leave, so food and juice may arrive in either order.
    /// </summary>
    void finalDishCheck(int slot)
    {
        print("from final dish" + slot);
        if (IsFoodServed[slot] && IsJuiceGiven[slot])
        {
            print("Both is Served/" + slot);
            charcurCount++;
            charecterExit(slot);
        }
    }

    /// <summary>
    /// Gives each new layer a fixed sibling index by id so a plate is arranged the same whatever
    /// the drop order: burger ids 3, 5, 4, 2, 7 go to indices 1 to 5, hot dog ids 3, 4, 6, 9 to 1
    /// to 4. It runs before SetToppings stores the id, so for the base slot 0 still reads 99 and
    /// nothing moves. Example: dropping 2 then 3 on a burger plate puts 2 at index 4, then 3 at
    /// index 1.
    /// </summary>
    void ShufflePlate(int n, int plate,GameObject obj)
    {
        if (plate == 0)
        {
            if (plate1Ids[0] == 0)
            {
                if (n == 3)
                {
                    obj.transform.SetSiblingIndex(1);
                }
                else if (n == 5)
                {
                    obj.transform.SetSiblingIndex(2);
                }
                else if (n == 4)
                {
                    obj.transform.SetSiblingIndex(3);
                }
                else if (n == 2)
                {
                    obj.transform.SetSiblingIndex(4);
                }
                else if (n == 7)
                {
                    obj.transform.SetSiblingIndex(5);
                }
            }

            if (plate1Ids[0] == 1)
            {
                if (n == 3)
                {
                    obj.transform.SetSiblingIndex(1);
                }
                else if (n == 4)
                {
                    obj.transform.SetSiblingIndex(2);
                }
                else if (n == 6)
                {
                    obj.transform.SetSiblingIndex(3);
                }
                else if (n == 9)
                {
                    obj.transform.SetSiblingIndex(4);
                }
            }
        }
        else
        {
            if (plate2Ids[0] == 0)
            {
                if (n == 3)
                {
                    obj.transform.SetSiblingIndex(1);
                }
                else if (n == 5)
                {
                    obj.transform.SetSiblingIndex(2);
                }
                else if (n == 4)
                {
                    obj.transform.SetSiblingIndex(3);
                }
                else if (n == 2)
                {
                    obj.transform.SetSiblingIndex(4);
                }
                else if (n == 7)
                {
                    obj.transform.SetSiblingIndex(5);
                }
            }

            if (plate2Ids[0] == 1)
            {
                if (n == 3)
                {
                    obj.transform.SetSiblingIndex(1);
                }
                else if (n == 4)
                {
                    obj.transform.SetSiblingIndex(2);
                }
                else if (n == 6)
                {
                    obj.transform.SetSiblingIndex(3);
                }
                else if (n == 9)
                {
                    obj.transform.SetSiblingIndex(4);
                }
            }
        }
    }


    
    /// <summary>
    /// Opens a plate's checklist right after its base lands: CurDragId 0 checks the burger popup (0
    /// or 1 for plate 0 or 1), any other id the hot dog popup (2 or 3). Count == 1 limits it to the
    /// first item, and scale x 0 means it is not already open.
    /// </summary>
    void toppingsCheckPopup(int plate)
    {
        if (CurDragId == 0)
        {
            //Burger
                if (plate1Ids[0] == 0 || plate2Ids[0] == 0)
                {
                    if (plate == 0)
                    {
                        if (plate1Ids[0] == 0)
                        {
                            if (CheckTopsPop[0].GetScale().x == 0 && plate1count == 1)
                            {
                                CheckTopsPop[0].popUp(0, 1, 1);
                            }
                        }

                    }
                    else
                    {
                        if (plate2Ids[0] == 0)
                        {
                            if (CheckTopsPop[1].GetScale().x == 0 && plate2count == 1)
                            {
                                CheckTopsPop[1].popUp(0, 1, 1);
                            }

                        }
                    }
                }
            }

            //Hotdog
            else
            {
            if (plate1Ids[0] == 1 || plate2Ids[0] == 1)
            {
                if (plate == 0)
                {
                    if (plate1Ids[0] == 1)
                    {
                        if (CheckTopsPop[2].GetScale().x == 0 && plate1count == 1)
                        {
                            CheckTopsPop[2].popUp(0, 1, 1);
                        }
                    }

                }
                else
                {
                    if (plate2Ids[0] == 1)
                    {
                        if (CheckTopsPop[3].GetScale().x == 0 && plate2count == 1)
                        {
                            CheckTopsPop[3].popUp(0, 1, 1);
                        }

                    }
                }
            }
        }
    }
    
    /// <summary>
    /// Counts shown ticks in all four lists on each call and closes a checklist once its dish is
    /// complete: 6 ticks for a burger plate (base 0 plus 2, 3, 4, 5, 7), 5 for a hot dog plate
    /// (base 1 plus 3, 4, 6, 9). The ticks are then hidden.
    /// </summary>
    void checkTick()
    {
        int tick = 0, tick2 = 0, tick3 = 0, tick4 = 0;
        for (int i = 0; i < P1Btick.Length; i++)
        {
            if (P1Btick[i] != null)
            {
                if (P1Btick[i].activeSelf)
                {
                    tick++;
                }
            }
        }
        if (tick == 6)
        {
            CheckTopsPop[0].popUp(1, 0, 1);
            for (int i = 0; i < P1Btick.Length; i++)
            {
                if (P1Btick[i] != null)
                {
                    P1Btick[i].SetActive(false);
                }
            }
        }

        for (int i = 0; i < P2Btick.Length; i++)
        {
            if (P2Btick[i] != null)
            {
                if (P2Btick[i].activeSelf)
                {
                    tick2++;
                }
            }

            
        }
        if (tick2 == 6)
        {
            CheckTopsPop[1].popUp(1, 0, 1);
            for (int i = 0; i < P2Btick.Length; i++)
            {
                if (P2Btick[i] != null)
                {
                    P2Btick[i].SetActive(false);
                }
            }
        }

        for (int i = 0; i < P1Htick.Length; i++)
        {
            if (P1Htick[i] != null)
            {
                if (P1Htick[i].activeSelf)
                {
                    tick3++;
                }
            }
        }

        if (tick3 == 5)
        {
            CheckTopsPop[2].popUp(1, 0, 1);
            for (int i = 0; i < P1Htick.Length; i++)
            {
                if (P1Htick[i] != null)
                {
                    P1Htick[i].SetActive(false);
                }
            }
        }


        for (int i = 0; i < P2Htick.Length; i++)
        {
            if (P2Htick[i] != null)
            {
                if (P2Htick[i].activeSelf)
                {
                    tick4++;
                }
            }
        }

        if (tick4 == 5)
        {
            CheckTopsPop[3].popUp(1, 0, 1);
            for (int i = 0; i < P2Htick.Length; i++)
            {
                if (P2Htick[i] != null)
                {
                    P2Htick[i].SetActive(false);
                }
            }
        }
    }
    
    

    /// <summary>
    /// Adds the dragged item CurDragId to plate 0 or 1; any other plate does nothing. The plate 1
    /// branch has the same rules as plate 0 but no tutorial hand steps.
    /// </summary>
    void SetToppings(int plate)
    {
        if (plate == 0)
        {
            // same gathers each reason to refuse the drop; any one of them leaves the plate
            // unchanged.
            bool same = false;
            for (int i = 0; i < plate1Ids.Length; i++)
            {
                if (plate1Ids[i] == CurDragId)
                {
                    same = true;
                    break;
                }
            }

            if (CurDragId == 0 || CurDragId == 1)
            {
                if (IsBunonplate[0])
                {
                    same = true;
                }
            }

            // Toppings need a base first: on an empty plate only 0 or 1 is accepted, which keeps
            // the base in slot 0.
            if ((CurDragId != 0 && CurDragId != 1) && plate1count == 0)
            {
                same = true;
            }

            // Rules by base: a hot dog plate (slot 0 is 1) refuses 2, 5 and 7; a burger plate
            // (slot 0 is 0) refuses 6 and 9. Example: meat 6 dropped on a burger plate is refused
            // and stays on its grill.
            if (((plate1Ids[0] == 1) && CurDragId == 2) || ((plate1Ids[0] == 1) && CurDragId == 5 || (plate1Ids[0] == 0) && CurDragId == 6 || (plate1Ids[0] == 0) && CurDragId == 9 || ((plate1Ids[0] == 1) && CurDragId == 7)))
            {
                same = true;
            }

            if (same == false)
            {
                // Hot dog plates, and the hot dog base itself, use ToppingSpr2 and the H ticks;
                // everything else uses ToppingSpr and the B ticks. Both sprite arrays and tick
                // arrays are indexed by item id.
                if (plate1Ids[0] == 1 || CurDragId == 1)
                {
                    plate1Objects[plate1count].SetSprite(ToppingSpr2[CurDragId]);
                    plate1Objects[plate1count].name = CurDragId.ToString();
                    P1Htick[CurDragId].SetActive(true);
                    ShufflePlate(CurDragId, 0,plate1Objects[plate1count]);

                    plate1Ids[plate1count] = CurDragId;

                }

                else
                {
                    plate1Objects[plate1count].SetSprite(ToppingSpr[CurDragId]);
                    P1Btick[CurDragId].SetActive(true);
                    plate1Objects[plate1count].name = CurDragId.ToString();

                    ShufflePlate(CurDragId, 0, plate1Objects[plate1count]);

                    plate1Ids[plate1count] = CurDragId;
                }

                if (CurDragId == 0 || CurDragId == 1)
                {
                    IsBunonplate[0] = true;
                }
               
                plate1Objects[plate1count].SetActive(true);
                // The count moves on only after a placement, so the next item fills the next
                // object and id slot.
                plate1count++;
                checkTick();

                // Tutorial hand: for the first customer it walks handStep through
                // itemstartpos/itemEndpos up to index 7, then points from itemstartpos[8] to
                // itemEndpos[4]. Other customers follow the dogmeatArr/DogmeatEndpos path.
                if (!IsHandStart)
                {
                    if (charcurCount == 0)
                    {
                        if (!firststep)
                        {
                            firststep = true;
                            print("Come new---------------111111111111111-----");
                            if (SecondVar)
                            {
                                
                                handStep++;
                                hand.arrowhandAnim(itemstartpos[handStep], itemEndpos[handStep], 1);
                                DishesOrder[handStep].EnableDrag(true);
                            }
                            else
                            {
                                
                                hand.arrowhandAnim(dogmeatArr[handStep], itemEndpos[handStep], 1);
                                DishesOrder1[handStep].EnableDrag(true);
                            }
                        }
                        else
                        {
                            if (handStep < 7)
                            {
                                handStep++;
                                hand.arrowhandAnim(itemstartpos[handStep], itemEndpos[handStep], 1);
                                DishesOrder[handStep].EnableDrag(true);
                                print("else------>" + handStep);
                            }
                            else
                            {
                                hand.arrowhandAnim(itemstartpos[8], itemEndpos[4], 1);

                            }
                        }

                    }
                    else
                    {
                        print("2nd Customer----------------");
                        handStep++;
                        hand.arrowhandAnim(dogmeatArr[handStep], DogmeatEndpos[handStep], 1);
                        DishesOrder1[handStep].EnableDrag(true);
                    }

                }

                // Ids 5 and 6 reach here only as grilled meat from MeatEndDrag, so CurObj is a
                // cook object and part 2 of its name is the grill to free.
                if (CurDragId == 5 || CurDragId == 6)
                {
                    meatGrillReset(int.Parse(CurObj.name.Split('-')[2]));
                }




            }
        }

        else if (plate == 1)
        {
            bool same = false;
            for (int i = 0; i < plate2Ids.Length; i++)
            {
                if (plate2Ids[i] == CurDragId)
                {
                    same = true;
                    break;
                }
            }

            if (CurDragId == 0 || CurDragId == 1)
            {
                if (IsBunonplate[1])
                {
                    same = true;
                }
            }

            if ((CurDragId != 0 && CurDragId != 1) && plate2count == 0)
            {
                same = true;
            }

            if (((plate2Ids[0] == 1) && CurDragId == 2) || ((plate2Ids[0] == 1) && CurDragId == 5 || (plate2Ids[0] == 0) && CurDragId == 6 || (plate2Ids[0] == 0) && CurDragId == 9 || ((plate2Ids[0] == 1) && CurDragId == 7)))
            {
                same = true;
            }

            if (same == false)
            {
                if (plate2Ids[0] == 1 || CurDragId == 1)
                {
                    plate2Objects[plate2count].SetSprite(ToppingSpr2[CurDragId]);
                   
                    plate2Objects[plate2count].name = CurDragId.ToString();
                    P2Htick[CurDragId].SetActive(true);
                    
                    ShufflePlate(CurDragId, 1, plate2Objects[plate2count]);
                    plate2Ids[plate2count] = CurDragId;

                }

                else
                {
                    plate2Objects[plate2count].SetSprite(ToppingSpr[CurDragId]);
                   
                    plate2Objects[plate2count].name = CurDragId.ToString();
                    P2Btick[CurDragId].SetActive(true);
                   
                    ShufflePlate(CurDragId, 1, plate2Objects[plate2count]);
                    plate2Ids[plate2count] = CurDragId;
                }

                if (CurDragId == 0 || CurDragId == 1)
                {
                    IsBunonplate[1] = true;
                }

              
                plate2Objects[plate2count].SetActive(true);
                plate2count++;

               
                if (CurDragId == 5 || CurDragId == 6)
                {
                    meatGrillReset(int.Parse(CurObj.name.Split('-')[2]));
                }

                

                checkTick();
            }
        }
    }

    /// <summary>
    /// Shows the next button with hAd and moreBtn and plays the finish sounds; newCharEntry calls
    /// it once the cap is reached and both slots are empty.
    /// </summary>
    public void LevelFinished()
    {
        nextBtn.SetActive(true);
        settingsMngr.LevelFinishSnd();
        settingsMngr.BtnClickSnd();

        hAd.SetActive(true);
        moreBtn.SetActive(true);
    }
}
