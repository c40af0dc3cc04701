/*
 * Drives a tower enemy that stands at one side and tips over once as the player gets near.
 * mDefaults positions it and resets the mesh and both shadows, and each unpaused frame Update runs
 * mFall and then scrolls the enemy toward negative z. mFall stays in Idle until the enemy is less
 * than 3 units ahead of the player's z. Over 0.5 s it then rotates pMesh to -90 degrees about Z
 * while the tower shadow grows and the base shadow shrinks. It ends in Null, so each mDefaults
 * call allows only one fall.
 */
using UnityEngine;

//------------------------------------------------------------------------------------------------------------------------

     public class clEnemy_C : clEnemy {
     
          //- Tower
          [System.Serializable]
          public class clShadows {
          
               public Transform      pBase;
               public Transform      pTower;
          }

          private enum enPrgCtrl { Null,  Idle,  Fall }

          private float             cROTATE_DEFAULT           =  0.0f;

          private float             cPOSITION_Y               =  0.15f;
          private float             cPOSITION_X               = -1.2f;
          private float             cDURATION_FALL            =  0.5f;
          private float             cROTATE_TARGET            = -90.0f;
          private float             cDISTANCE_ACTIVATE        = -3.0f;
          
          private float             cSCALE_SHADOW_TOWER_SHRINK = 0.0f;
          private float             cSCALE_SHADOW_TOWER_GROW   = 0.86f;
          private float             cSCALE_SHADOW_BASE_SHRINK  = 0.0f;
          private float             cSCALE_SHADOW_BASE_GROW    = 0.156f;

          private enPrgCtrl         pPrgCtrl;
          private Vector3           pPosition;
          private float             pRotateY;
          /// <summary>
          /// pTime is reset only in mDefaults, because the fall runs once.
          /// </summary>
          private float             pTime;

          //-
          public GameObject         pMesh;
          public clShadows          pShadow;
          
          //-
          public override void mDefaults(int  aType, int aID, int aColorID, int aSide, int aBehavior) {
          
               pType      = aType;
               pID        = aID;
               // Materials go on pMesh, and this call comes before pColorID is assigned.
               mAssignMaterials(ref pMesh, aColorID);
               pColorID   = aColorID;
               pSide      = (clMonoBase.enSide) aSide;
               pBehavior  = aBehavior;

               pTime       = 0.0f;

               //-
               switch(pSide) {

                    case clMonoBase.enSide.Left:  { pPosition = new Vector3( cPOSITION_X, cPOSITION_Y, clGameData.pProperties.pStartZ);  pRotateY =   0.0f; break; }

                    case clMonoBase.enSide.Right: { pPosition = new Vector3(-cPOSITION_X, cPOSITION_Y, clGameData.pProperties.pStartZ);  pRotateY = 180.0f; break; }
               }

               //-
               pTransform.position = pPosition;
               
               pTransform.rotation = Quaternion.Euler(new Vector3(0.0f, pRotateY, 0.0f));
               
               // The mesh is set upright so a reused enemy starts standing.
               pMesh.transform.localRotation  = Quaternion.identity;

               //-
               mSetShadow(ref pShadow.pBase, cSCALE_SHADOW_BASE_GROW);
               // While upright the base shadow is full size and the tower shadow has zero length;
               // the fall swaps these.
               mSetShadow(ref pShadow.pTower, cSCALE_SHADOW_TOWER_SHRINK);

               pPrgCtrl = enPrgCtrl.Idle;
               
               pEnabled = true;
          }
          
          //-
          private void mFall() {
               
               switch (pPrgCtrl) {

                    case enPrgCtrl.Idle: { 
                    
      				     // This fires once position.z - 3 is below the player's z; with the player
      				     // at z 10, the fall starts when the enemy passes below z 13.
      				     if ((pTransform.position.z + cDISTANCE_ACTIVATE) < clGameData.pPlayer.pPosZ) {

                              pPrgCtrl = enPrgCtrl.Fall;
                         }
                         
                         break; 
                    }

                    case enPrgCtrl.Fall: {
                    
                         pTime += pDeltaTime;
                    
                         // lNO runs from 0 to 1 over 0.5 s; at 0.25 s the mesh is at -45 degrees,
                         // the tower shadow at 0.43 and the base shadow at 0.078.
                         float lNO = (pTime) / cDURATION_FALL;

                         float lRotateX          = Mathf.SmoothStep(cROTATE_DEFAULT, cROTATE_TARGET, lNO);
                         float lSizeTower        = Mathf.SmoothStep(cSCALE_SHADOW_TOWER_SHRINK, cSCALE_SHADOW_TOWER_GROW, lNO);
                         float lSizeBase         = Mathf.SmoothStep(cSCALE_SHADOW_BASE_GROW, cSCALE_SHADOW_BASE_SHRINK, lNO);

                         // lRotateX is applied as the Z angle.
                         pMesh.transform.localRotation = Quaternion.Euler(new Vector3(0.0f, 0.0f, lRotateX));

                         pShadow.pTower.localScale = new Vector3(pShadow.pTower.localScale.x, lSizeTower, pShadow.pTower.localScale.z);
                         pShadow.pBase.localScale  = new Vector3(pShadow.pBase.localScale.x, lSizeBase, pShadow.pBase.localScale.z);

                         // SmoothStep returns exactly -90 once lNO reaches 1, so the test holds on
                         // the last frame; Null matches no case, so mFall then does nothing more.
                         if (lRotateX == cROTATE_TARGET) { pPrgCtrl = enPrgCtrl.Null; }
                       
                         break;
                    }
               }
          }
          
          //-
          private void mMove() {
          
               //- same value as other stationary enemies
               float lOffset = (clGameData.pProperties.pSpeed * pDeltaTime);
          
               pPosition.z = pTransform.position.z + (-lOffset);
               
               pTransform.position = pPosition; 
          }

          //-
          public override void Awake() {
          
               base.Awake();

               pColorID    = -1;          
          }
          
          //-
          private void Update() { 
           
               if (pEnabled == true && clGameData.pPaused == false && clGameData.pGame.pRunning == true) {
               
                    pDeltaTime = Time.deltaTime;

                    // mFall reads the position from before this frame's move.
                    mFall();
                    
                    mMove();
                    
               }
          }
     }
