/*
 * Drives an enemy with a swinging arm. mDefaults places it on the left or right, resets the arm
 * and shadows, and sets pEnabled, which Update needs before it does anything. Each unpaused frame
 * Update scrolls it toward negative z and steps a state machine. Idle waits out pTime.pGate, then
 * starts the swing that did not run last, using pPrevious. Each swing eases the arm's Z rotation
 * and the arm shadow's Y scale with Mathf.SmoothStep, and the shadow shrinks as the arm rises.
 */
using UnityEngine;

//------------------------------------------------------------------------------------------------------------------------

     public class clEnemy_A : clEnemy {
     
          //- Hammer
          [System.Serializable]
          public class clShadows {
          
               public Transform pBase;
               public Transform pArm;
          }
     
          private enum enPrgCtrl { Null, Idle, Down, Up }

          public struct stTime {

               public float pCurrent;
               public float pGate;
          }

          //-
          private float             cPOSITION_X       = -1.4f;
          private float             cPOSITION_Y       =  0.45f;
          private float             cMOVE_DURATION_UP = 0.8f;
          private float             cMOVE_DURATION_DOWN = 0.6f;
          
          private float             cSCALE_SHADOW_SHRINK = 0.0f;
          private float             cSCALE_SHADOW_GROW   = 0.408f;

          /// <summary>
          /// pPrevious holds the last swing started, and Idle picks the other one next.
          /// </summary>
          private enPrgCtrl pPrgCtrl;
          private enPrgCtrl pPrevious;
          private stTime    pTime;

          private Vector3   pPosition;
          private float     pRotateY;

          //-
          public  Transform     pArm;
          public  clShadows     pShadow;
          
          //-
          public override void mDefaults(int  aType, int aID, int aColorID, int aSide, int aBehavior) {
          
               pType      = aType;
               pID        = aID;
               pColorID   = aColorID;
               pSide      = (clMonoBase.enSide) aSide;
               pBehavior  = aBehavior;

               //- Time
               pTime.pCurrent = 0.0f;
               // The first wait is 0.8 s.
               pTime.pGate    = 0.8f;

               //-
               switch(pSide) {

                    // The right side mirrors x (1.4 instead of -1.4) and turns the body 180
                    // degrees about Y; any other side value leaves pPosition and pRotateY
                    // unchanged.
                    case clMonoBase.enSide.Left:  { pPosition = new Vector3( cPOSITION_X, cPOSITION_Y, clGameData.pProperties.pStartZ);  pRotateY =   0.0f; break; }

                    case clMonoBase.enSide.Right: { pPosition = new Vector3(-cPOSITION_X, cPOSITION_Y, clGameData.pProperties.pStartZ);  pRotateY = 180.0f; break; }
               }

               //-
               pTransform.position = pPosition;
               
               pTransform.rotation = Quaternion.Euler(new Vector3(0.0f, pRotateY, 0.0f));
               
               pArm.localRotation  = Quaternion.identity;

               //-
               mSetShadow(ref pShadow.pBase, -1.0f);
               // The base shadow keeps its scale (-1), and the arm shadow starts at full length to
               // match the arm at zero rotation.
               mSetShadow(ref pShadow.pArm, cSCALE_SHADOW_GROW);
          
               // Setting pPrevious to Down makes the first swing Up.
               pPrevious   = enPrgCtrl.Down;
               pPrgCtrl    = enPrgCtrl.Idle;
               
               pEnabled = true;
          }
          
          //-
          private void mMove() {
          
               //- same value as other stationary enemies
               float lOffset = (clGameData.pProperties.pSpeed * pDeltaTime);
          
               // z is read back from the transform, but x and y come from pPosition, so the spawn
               // x and y are applied again every frame; at a speed of 10 and a 0.02 s frame the
               // enemy moves 0.2 units.
               pPosition.z = pTransform.position.z + (-lOffset);
               
               pTransform.position = pPosition; 
          }
          
          //-
          private void mHammer() {
          
               switch (pPrgCtrl) {

                    case enPrgCtrl.Idle: { 
                    
                         pTime.pCurrent += pDeltaTime;

                         // The test is strict, and any time past the gate is dropped when the
                         // timer resets to zero.
                         if (pTime.pCurrent > pTime.pGate) { 

                              pTime.pCurrent = 0.0f;

                              // Up and Down always alternate, with an Idle wait between them.
                              pPrgCtrl  = (pPrevious == enPrgCtrl.Down) ? enPrgCtrl.Up : enPrgCtrl.Down;
                              pPrevious = pPrgCtrl; 
                         }
                         
                         break; 
                    }

                    case enPrgCtrl.Up: { 

                         //-
                         pTime.pCurrent += pDeltaTime;

                         // lNO is the fraction of the swing done. SmoothStep clamps it to 0..1, so
                         // an overshooting frame lands exactly on 90 degrees; 0.4 s in, lNO is 0.5
                         // and the arm is at 45 degrees.
                         var lNO = (pTime.pCurrent) / cMOVE_DURATION_UP;

                         float lAngleNO = Mathf.SmoothStep(0.0f, 90.0f, lNO);
                    
                         pArm.localRotation = Quaternion.Euler(new Vector3(0.0f, 0.0f, lAngleNO));
                         
                         //-
                         float lLength = Mathf.SmoothStep(cSCALE_SHADOW_GROW, cSCALE_SHADOW_SHRINK, lNO);

                         pShadow.pArm.localScale = new Vector3(pShadow.pArm.localScale.x, lLength, pShadow.pArm.localScale.z);

                         //-
                         if (lNO >= 1) {
                         
                              // The wait after raising is 0.8 s and after lowering 0.4 s, so a
                              // full cycle is 0.8 up, 0.8 wait, 0.6 down and 0.4 wait, 2.6 s in
                              // all.
                              pTime.pGate     = 0.8f; //- all the other waits
                              pPrgCtrl        = enPrgCtrl.Idle;
                              pTime.pCurrent  = 0.0f;
                         }
                         
                         break; 
                    }

                    case enPrgCtrl.Down: { 

                         //-
                         pTime.pCurrent += pDeltaTime;

                         var lNO = (pTime.pCurrent) / cMOVE_DURATION_DOWN;

                         float lAngleNO = Mathf.SmoothStep(90.0f, 0.0f, lNO);
                    
                         pArm.localRotation = Quaternion.Euler(new Vector3(0.0f, 0.0f, lAngleNO));
                         
                         //-
                         float lLength = Mathf.SmoothStep(cSCALE_SHADOW_SHRINK, cSCALE_SHADOW_GROW, lNO);

                         pShadow.pArm.localScale = new Vector3(pShadow.pArm.localScale.x, lLength, pShadow.pArm.localScale.z);
                         
                         //-
                         if (lNO >= 1) {
                         
                              pTime.pGate     = 0.4f; //- shorter time
                              pPrgCtrl        = enPrgCtrl.Idle;
                              pTime.pCurrent  = 0.0f;
                         }
                         
                         break; 
                    }
               }
          }
          
          //-
          private void Update() { 
           
               // Nothing runs until mDefaults sets pEnabled and the game is unpaused and running;
               // pDeltaTime is cached once so both steps use the same frame time.
               if (pEnabled == true && clGameData.pPaused == false && clGameData.pGame.pRunning == true) {
               
                    pDeltaTime = Time.deltaTime;

                    mMove();
                    
                    mHammer();
                    
               }
          }
     }
