/*
 * Base for the enemy components, holding damage, weapon, points and shield state plus helpers that
 * subclasses call during setup. mSetShadow puts a shadow transform on the correct side and can set
 * its Y scale. The two mAssignSharedMaterials overloads rebuild a renderer's shared materials,
 * colouring each slot from clGameDefs.cCOLOR at pColorID, so pColorID must hold the wanted colour
 * before either runs.
 */
using UnityEngine;

public class clEnemy : clMonoBase
{
     public const bool cVALIDATE = true;
     
     //-
     public enum enColors { A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U}

     //-
     public struct stWeapon {

          public bool  pAvailable;
          public bool  pEnabled;
          public float pRate;
          public float pTimeRate;
          public float pTimeDelay;

          /// <summary>
          /// Only the rate comes from the caller; both flags start false and both timers start at
          /// zero.
          /// </summary>
          public stWeapon(float aRate) {

               this.pAvailable = false;
               this.pEnabled   = false;
               this.pRate      = aRate;
               this.pTimeRate  = 0.0f;
               this.pTimeDelay = 0.0f;
          }
     }

     //-
     public struct stDamage {

          public int pCurrent;
          public int pMax;

          public stDamage(int aCurrent, int aMax) {

               this.pCurrent = aCurrent;
               this.pMax     = aMax;
          }
     }

     //-
     protected stDamage   pDamage;
     protected stWeapon   pWeapon;
     protected int        pPoints;
     protected bool       pShield;

     //-
     public enColors pColor;
     
     //-
     protected void mSetShadow(ref Transform aTransform, float aScale) {
     
          //- always fix position
          float lZ = (pSide == clMonoBase.enSide.Left) ? Mathf.Abs(aTransform.localPosition.z) :  -Mathf.Abs(aTransform.localPosition.z);
          
          // The Left side forces the local z positive and any other side forces it negative,
          // whatever its sign was, so repeating the call changes nothing.
          aTransform.localPosition = new Vector3(aTransform.localPosition.x, aTransform.localPosition.y, lZ); 
          
          //-
          if (aScale >= 0.0f) {
          
               // A negative aScale, as the -1 callers pass, leaves the scale as it is; zero or
               // more replaces only the Y scale.
               aTransform.localScale = new Vector3(aTransform.localScale.x, aScale, aTransform.localScale.z); 
          }
     }
     
     //-
     protected Material mGetMaterial(Color aColor) {
     
          // Each call builds a new material on the Unlit/Color shader, so every call gives its
          // caller a separate instance.
          var lMaterial = new Material(Shader.Find("Unlit/Color"));
          
          lMaterial.SetColor("_Color", aColor);
          
          return lMaterial;
     }
     
     //-
     protected void mAssignSharedMaterials() {

          // The renderer needs at least cNUMBER_OF_MATERIALS shared materials, or the indexed read
          // below throws.
          var lMaterials = new Material[cNUMBER_OF_MATERIALS];

          //-
          string lName;

          for(int i=0; i<cNUMBER_OF_MATERIALS; i++) {

              // The character at index 8 of the current material's name picks the colour, so names
              // need at least nine characters; a letter other than A, B or C leaves that slot
              // null.
              lName = GetComponent<Renderer>().sharedMaterials[i].name.Substring(8, 1);

              // The new material is renamed so its index-8 character is the same letter, e.g.
              // "matColorB"[8] is 'B', so running this again maps each slot the same way.
              if (string.CompareOrdinal(lName, "A") == 0) { lMaterials[i] = mGetMaterial(clGameDefs.cCOLOR[pColorID].pA); lMaterials[i].name = "matColorA"; }
              
              if (string.CompareOrdinal(lName, "B") == 0) { lMaterials[i] = mGetMaterial(clGameDefs.cCOLOR[pColorID].pB); lMaterials[i].name = "matColorB"; }

              if (string.CompareOrdinal(lName, "C") == 0) { lMaterials[i] = mGetMaterial(clGameDefs.cCOLOR[pColorID].pC); lMaterials[i].name = "matColorC"; }
          }

          //-
          GetComponent<Renderer>().sharedMaterials = lMaterials;
     }
     
     //-
     protected void mAssignSharedMaterials(ref GameObject aGO) {
     
          // Same mapping as the overload above, applied to aGO's renderer instead of this object's
          // own.
          var lMaterials = new Material[cNUMBER_OF_MATERIALS];
     
          //-
          string lName;
     
          for(int i=0; i<cNUMBER_OF_MATERIALS; i++) {

              lName = aGO.GetComponent<Renderer>().sharedMaterials[i].name.Substring(8, 1);

              if (string.CompareOrdinal(lName, "A") == 0) { lMaterials[i] = mGetMaterial(clGameDefs.cCOLOR[pColorID].pA); lMaterials[i].name = "matColorA"; }
              
              if (string.CompareOrdinal(lName, "B") == 0) { lMaterials[i] = mGetMaterial(clGameDefs.cCOLOR[pColorID].pB); lMaterials[i].name = "matColorB"; }

              if (string.CompareOrdinal(lName, "C") == 0) { lMaterials[i] = mGetMaterial(clGameDefs.cCOLOR[pColorID].pC); lMaterials[i].name = "matColorC"; }
          }

          //-
          aGO.GetComponent<Renderer>().sharedMaterials = lMaterials;
     }
}
