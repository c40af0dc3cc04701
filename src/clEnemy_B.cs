/*
 * Drives an enemy that starts at one side and then slides across between x -0.8 and 0.8 while it
 * scrolls toward negative z. Idle waits a fixed 0.8 s, then mSlide eases pPosition.x to the
 * opposite side over 0.5 s. mMove writes pPosition to the transform, so Update runs mSlide first
 * for the new x to appear in the same frame. Awake sets pColorID to -1, and mDefaults later sets
 * the real colour.
 */
using UnityEngine;

//------------------------------------------------------------------------------------------------------------------------

     public class clEnemy_B : clEnemy {

          private enum enPrgCtrl { Null, Idle, Right, Left }

          public struct stTime {

               public float pCurrent;
               public float pGate;
          }

          //-
          private float             cPOSITION_X       = -0.8f;
          private float             cPOSITION_Y       =  0.35f;
          private float             cMOVE_DURATION    =  0.5f;
          private enPrgCtrl         pPrgCtrl;
          private enPrgCtrl         pPrevious;
          private stTime            pTime;

          private Vector3           pPosition;
          private float             pRotateY;

          //-
          public  Transform         pShadow;
          
          //-
          public override void mDefaults(int  aType, int aID, int aColorID, int aSide, int aBehavior) {
          
               pType      = aType;
               pID        = aID;
               // mAssignMaterials is called before this method assigns pColorID.
               mAssignMaterials(aColorID);
               pColorID   = aColorID;
               pSide      = (clMonoBase.enSide) aSide;
               pBehavior  = aBehavior;

               //- Time
               pTime.pCurrent = 0.0f;
               pTime.pGate    = 0.8f;

               //-
               switch(pSide) {

                    case clMonoBase.enSide.Left:  { pPosition = new Vector3( cPOSITION_X, cPOSITION_Y, clGameData.pProperties.pStartZ);  pRotateY =   0.0f; break; }

                    // The right side starts at x 0.8 and turns 180 degrees about Y. x is a world
                    // position, so the slide limits are the same on both sides.
                    case clMonoBase.enSide.Right: { pPosition = new Vector3(-cPOSITION_X, cPOSITION_Y, clGameData.pProperties.pStartZ);  pRotateY = 180.0f; break; }
               }

               //-
               pTransform.position = pPosition;
               
               pTransform.rotation = Quaternion.Euler(new Vector3(0.0f, pRotateY, 0.0f));

               //-
               mSetShadow(ref pShadow, -1.0f);
          
               // pPrevious names the side the enemy starts on, so the first slide goes to the
               // other side: a Left enemy starts at -0.8 and first moves Right to 0.8.
               pPrevious   = (pSide == clMonoBase.enSide.Left) ? enPrgCtrl.Left : enPrgCtrl.Right;
               pPrgCtrl    = enPrgCtrl.Idle;
               
               pEnabled = true;
          }
          
          //-
          private void mMove() {
          
               //- same value as other stationary enemies
               float lOffset = (clGameData.pProperties.pSpeed * pDeltaTime);
          
               pPosition.z = pTransform.position.z + (-lOffset);
               
               pTransform.position = pPosition; 
          }
          
          //-
          private void mSlide() {
          
               switch (pPrgCtrl) {

                    case enPrgCtrl.Idle: { 
                    
                         pTime.pCurrent += pDeltaTime;

                         if (pTime.pCurrent > pTime.pGate) { 

                              pTime.pCurrent = 0.0f;
                              
                              // The gate stays 0.8 s for every wait.
                              pPrgCtrl  = (pPrevious == enPrgCtrl.Left) ? enPrgCtrl.Right : enPrgCtrl.Left;
                              pPrevious = pPrgCtrl; 
                         }
                         
                         break; 
                    }

                    case enPrgCtrl.Left: {
                    
                         pTime.pCurrent += pDeltaTime;
                    
                         float lNO = (pTime.pCurrent) / cMOVE_DURATION;

                         // x eases from 0.8 to -0.8. SmoothStep clamps the fraction and returns
                         // the end value exactly at 1, which the equality test below relies on;
                         // 0.25 s in, lNO is 0.5 and x is 0.
                         pPosition.x = Mathf.SmoothStep(-cPOSITION_X, cPOSITION_X, lNO);

                         if (pPosition.x == cPOSITION_X) { pTime.pCurrent = 0.0f; pPrgCtrl = enPrgCtrl.Idle; }

                         break;
                    }

                    case enPrgCtrl.Right: {
                    
                         pTime.pCurrent += pDeltaTime;
                    
                         float lNO = (pTime.pCurrent) / cMOVE_DURATION;

                         // Mirror of Left: x eases from -0.8 to 0.8 and the slide stops on
                         // reaching 0.8.
                         pPosition.x = Mathf.SmoothStep(cPOSITION_X, -cPOSITION_X, lNO);

                         if (pPosition.x == -cPOSITION_X) { pTime.pCurrent = 0.0f; pPrgCtrl = enPrgCtrl.Idle; }
                       
                         break;
                    }
               } 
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
                    
                    // mSlide runs before mMove, so the x it sets is written to the transform this
                    // frame.
                    mSlide();
                    
                    mMove();
                    
               }
          }
     }
