/*
 * Drives an enemy whose arm keeps extending and retracting by scaling along its local X axis while
 * the enemy scrolls toward negative z. mDefaults places it on the left or right, resets the arm to
 * unit scale and gives the arm shadow zero length. Update then runs mAction and mMove each
 * unpaused frame. mAction alternates Grow and Shrink with a fixed 0.5 s Idle wait between them,
 * easing the arm's X scale and the arm shadow's Y scale with Mathf.SmoothStep.
 */
using UnityEngine;

//------------------------------------------------------------------------------------------------------------------------

     public class clEnemy_D : clEnemy {

          //-
          [System.Serializable]
          public class clShadows {
          
               public Transform pBase;
               public Transform pArm;
          }

          private enum enPrgCtrl { Null, Idle, Grow, Shrink }

          public struct stTime {

               public float pCurrent;
               public float pGate;
          }

          //-
          private float             cPOSITION_Y       = 0.45f;    
          private float             cPOSITION_X       = -1.37f;  
          /// <summary>
          /// The arm's X scale is 8 when extended and 1 when retracted; the shadow follows from 0.7
          /// to 0.
          /// </summary>
          private float             cSCALE_GROW       = 8.0f;    
          private float             cSCALE_SHRINK     = 1.0f;  
          private float             cDURATION_GROW    = 0.5f;    
          private float             cDURATION_SHRINK  = 0.25f;   
          private float             cSCALE_SHADOW_SHRINK = 0.0f;
          private float             cSCALE_SHADOW_GROW   = 0.7f;

          private enPrgCtrl         pPrgCtrl;
          private enPrgCtrl         pPrevious;
          private stTime            pTime;

          private Vector3           pPosition;
          private float             pRotateY;

          //-
          public  Transform         pArm;
          public  clShadows         pShadow;
          
          //-
          public override void mDefaults(int  aType, int aID, int aColorID, int aSide, int aBehavior) {
          
               pType      = aType;
               pID        = aID;
               mAssignMaterials(aColorID);
               pColorID   = aColorID;
               pSide      = (clMonoBase.enSide) aSide;
               pBehavior  = aBehavior;

               //- Time
               pTime.pCurrent = 0.0f;
               // The same 0.5 s gate serves the first wait and every later one.
               pTime.pGate    = 0.5f;

               //-
               switch(pSide) {

                    case clMonoBase.enSide.Left:  { pPosition = new Vector3( cPOSITION_X, cPOSITION_Y, clGameData.pProperties.pStartZ);  pRotateY =   0.0f; break; }

                    // The right side uses x 1.37 and a 180 degree turn about Y.
                    case clMonoBase.enSide.Right: { pPosition = new Vector3(-cPOSITION_X, cPOSITION_Y, clGameData.pProperties.pStartZ);  pRotateY = 180.0f; break; }
               }

               //-
               pTransform.position = pPosition;
               
               pTransform.rotation = Quaternion.Euler(new Vector3(0.0f, pRotateY, 0.0f));
               
               // The first Grow starts from this retracted arm with a zero-length shadow.
               pArm.localScale     = new Vector3(1.0f, 1.0f, 1.0f);

               //-
               mSetShadow(ref pShadow.pBase, -1.0f);
               mSetShadow(ref pShadow.pArm, cSCALE_SHADOW_SHRINK);
          
               // Setting pPrevious to Shrink makes the first action a Grow.
               pPrevious   = enPrgCtrl.Shrink;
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

                              // Grow and Shrink always alternate, so a cycle is 0.5 s wait, 0.5 s
                              // grow, 0.5 s wait and 0.25 s shrink, 1.75 s in all.
                              pPrgCtrl  = (pPrevious == enPrgCtrl.Grow) ? enPrgCtrl.Shrink : enPrgCtrl.Grow;
                              pPrevious = pPrgCtrl; 
                         }
                         
                         break; 
                    }

                    case enPrgCtrl.Grow: { 

                         //-
                         pTime.pCurrent += pDeltaTime;

                         // 0.25 s into Grow, lNO is 0.5, the X scale is 4.5 and the shadow length
                         // is 0.35.
                         var lNO = (pTime.pCurrent) / cDURATION_GROW;
                         
                         //-
                         float lXScale = Mathf.SmoothStep(cSCALE_SHRINK, cSCALE_GROW, lNO);
                    
                         // Only X is scaled, so the arm stretches along its local X while Y and Z
                         // stay at 1.
                         pArm.localScale = new Vector3(lXScale, 1.0f, 1.0f);
                         
                         //-
                         float lLength = Mathf.SmoothStep(cSCALE_SHADOW_SHRINK, cSCALE_SHADOW_GROW, lNO);

                         // The shadow uses the same lNO, so it finishes together with the arm;
                         // SmoothStep returns exactly 8 once lNO reaches 1, which the equality
                         // test below needs to end the Grow.
                         pShadow.pArm.localScale = new Vector3(pShadow.pArm.localScale.x, lLength, pShadow.pArm.localScale.z);

                         //-
                         if (lXScale == cSCALE_GROW) { pTime.pCurrent = 0.0f; pPrgCtrl = enPrgCtrl.Idle; }
                         
                         break; 
                    }

                    case enPrgCtrl.Shrink: { 

                         //-
                         pTime.pCurrent += pDeltaTime;

                         // Shrink takes 0.25 s, half as long as Grow; 0.125 s in, the X scale is
                         // back at 4.5.
                         var lNO = (pTime.pCurrent) / cDURATION_SHRINK;

                         //-
                         float lXScale = Mathf.SmoothStep(cSCALE_GROW, cSCALE_SHRINK, lNO);
                    
                         pArm.localScale = new Vector3(lXScale, 1.0f, 1.0f);
                         
                         //-
                         float lLength = Mathf.SmoothStep(cSCALE_SHADOW_GROW, cSCALE_SHADOW_SHRINK, lNO);

                         pShadow.pArm.localScale = new Vector3(pShadow.pArm.localScale.x, lLength, pShadow.pArm.localScale.z);

                         //-
                         if (lXScale == cSCALE_SHRINK) { pTime.pCurrent = 0.0f; pPrgCtrl = enPrgCtrl.Idle; }
                         
                         break; 
                    }
               }
          }
          
          //-
          private void mMove() {
          
               // z drops by speed times frame time, and x and y are applied again from pPosition.
               float lOffset = (clGameData.pProperties.pSpeed * pDeltaTime);
          
               pPosition.z = pTransform.position.z - lOffset;
               
               pTransform.position = pPosition; 
          }

          //-
          public override void Awake() {
          
               base.Awake();

               pColorID    = -1;          
          }

          //-
          private void Update() { 
           
               // Nothing runs until mDefaults sets pEnabled and the game is unpaused and running.
               if (pEnabled == true && clGameData.pPaused == false && clGameData.pGame.pRunning == true) {
               
                    pDeltaTime = Time.deltaTime;

                    mAction();
                    
                    mMove();
                    
               }
          }
     }
