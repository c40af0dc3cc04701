/*
 * Drives a pair of doors centred on x 0 that close toward each other and open again while the
 * whole enemy scrolls toward negative z. mDefaults colours both doors, places the enemy and sets
 * the doors open. Update then runs mAction and mMove each unpaused frame. mAction alternates Close
 * and Open with a fixed 0.5 s Idle wait between them, and it always places door 0 at minus the
 * offset and door 1 at plus it.
 */
using UnityEngine;

//------------------------------------------------------------------------------------------------------------------------

     public class clEnemy_E : clEnemy {

          private enum enPrgCtrl { Null, Idle, Close, Open }

          public struct stTime {

               public float pCurrent;
               public float pGate;
          }

          //-
          private const float       cPOSITION_Y             = 0.9f;    
          /// <summary>
          /// Door offsets are distances from the centre: 1.1 when open and 0.5 when closed.
          /// </summary>
          private const float       cDOOR_OPEN_POSITION_X   = 1.1f;
          private const float       cDOOR_CLOSE_POSITION_X  = 0.5f;    
          /// <summary>
          /// Closing takes 0.25 s and opening takes 0.5 s.
          /// </summary>
          private const float       cDURATION_CLOSE         = 0.25f;
          private const float       cDURATION_OPEN          = 0.5f;   
                    
          private enPrgCtrl         pPrgCtrl;
          private enPrgCtrl         pPrevious;
          private stTime            pTime;

          private Vector3           pPosition;

          //-
          public  GameObject[]      pDoors;
          
          //-
          public override void mDefaults(int  aType, int aID, int aColorID, int aSide, int aBehavior) {
          
               pType      = aType;
               pID        = aID;
               // pDoors needs at least two entries; both get materials before pColorID is
               // assigned.
               mAssignMaterials(ref pDoors[0],aColorID); 
               mAssignMaterials(ref pDoors[1],aColorID); 
               pColorID   = aColorID;
               pSide      = (clMonoBase.enSide) aSide;
               pBehavior  = aBehavior;

               //- Time
               pTime.pCurrent = 0.0f;
               pTime.pGate    = 0.5f;

               //-
               pPosition = new Vector3(0.0f, cPOSITION_Y, clGameData.pProperties.pStartZ);
               
               // Only y and the start z are set, and x is 0 whatever the side.
               pTransform.position = pPosition;

               //- inital doors open
               pDoors[0].transform.localPosition = new Vector3(-cDOOR_OPEN_POSITION_X, 0.0f, 0.0f);
               pDoors[1].transform.localPosition = new Vector3( cDOOR_OPEN_POSITION_X, 0.0f, 0.0f);

               //-
               pPrevious   = enPrgCtrl.Open; //- first is open
               // With pPrevious at Open, the first action is Close.
               pPrgCtrl    = enPrgCtrl.Idle;
               
               pEnabled = true;
          }
          
          //-
          private void mAction() {
          
               switch (pPrgCtrl) {

                    case enPrgCtrl.Idle: { 
                    
                         pTime.pCurrent += pDeltaTime;

                         if (pTime.pCurrent > pTime.pGate) { 

                              pTime.pCurrent = 0.0f;

                              // Close and Open always alternate, so a cycle is 0.5 s wait, 0.25 s
                              // close, 0.5 s wait and 0.5 s open, 1.75 s in all.
                              pPrgCtrl  = (pPrevious == enPrgCtrl.Close) ? enPrgCtrl.Open : enPrgCtrl.Close;
                              pPrevious = pPrgCtrl; 
                         }
                         
                         break; 
                    }

                    case enPrgCtrl.Close: { 

                         //-
                         pTime.pCurrent += pDeltaTime;

                         // 0.125 s into closing, lNO is 0.5 and lClose is 0.8, so the doors sit at
                         // -0.8 and 0.8.
                         var lNO = (pTime.pCurrent) / cDURATION_CLOSE;
                         
                         //-
                         float lClose = Mathf.SmoothStep(cDOOR_OPEN_POSITION_X, cDOOR_CLOSE_POSITION_X, lNO);
                         
                         pDoors[0].transform.localPosition = new Vector3(-lClose, 0.0f, 0.0f);

                         // SmoothStep gives exactly 0.5 once lNO reaches 1, which the equality
                         // test below needs to return to Idle.
                         pDoors[1].transform.localPosition = new Vector3( lClose, 0.0f, 0.0f);

                         //-
                         if (lClose == cDOOR_CLOSE_POSITION_X) { pTime.pCurrent = 0.0f; pPrgCtrl = enPrgCtrl.Idle; }
                         
                         break; 
                    }

                    case enPrgCtrl.Open: { 

                         //-
                         pTime.pCurrent += pDeltaTime;

                         var lNO = (pTime.pCurrent) / cDURATION_OPEN; 

                         //-
                         float lOpen = Mathf.SmoothStep(cDOOR_CLOSE_POSITION_X, cDOOR_OPEN_POSITION_X, lNO);
                         
                         pDoors[0].transform.localPosition = new Vector3(-lOpen, 0.0f, 0.0f);

                         // Opening mirrors closing over twice the time and ends at exactly 1.1.
                         pDoors[1].transform.localPosition = new Vector3( lOpen, 0.0f, 0.0f);

                         //-
                         if (lOpen == cDOOR_OPEN_POSITION_X) { pTime.pCurrent = 0.0f; pPrgCtrl = enPrgCtrl.Idle; }
                         
                         break; 
                    }
               }
          }
          
          //-
          private void mMove() {
          
               float lOffset = (clGameData.pProperties.pSpeed * pDeltaTime);
          
               // z comes from the transform and x and y from pPosition, so the doors' parent stays
               // at x 0.
               pPosition.z = pTransform.position.z - lOffset;
               
               pTransform.position = pPosition; 
          }

          //-
          public override void Awake() {
          
               base.Awake();

               // This is set after base.Awake, so pColorID reads -1 until mDefaults runs.
               pColorID    = -1;        
          }

          //-
          private void Update() { 
           
               if (pEnabled == true && clGameData.pPaused == false && clGameData.pGame.pRunning == true) {
               
                    pDeltaTime = Time.deltaTime;

                    mAction();
                    
                    mMove();
                    
               }
          }
     }
