using UnityEngine;

/// <summary>
/// Base for the lane obstacles; subclasses set type, colour, side and start position in mDefaults
/// and drive their own animation from Update.
/// </summary>
public class clEnemy : clMonoBase
{
     /// <summary>
     /// Every renderer handled here must carry at least this many material slots, or the loops
     /// below index past the end.
     /// </summary>
     public const int cNUMBER_OF_MATERIALS = 3;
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
          
          aTransform.localPosition = new Vector3(aTransform.localPosition.x, aTransform.localPosition.y, lZ); 
          
          //-
          if (aScale >= 0.0f) {
          
               aTransform.localScale = new Vector3(aTransform.localScale.x, aScale, aTransform.localScale.z); 
          }
     }
     
     //-
     protected Material mGetMaterial(Color aColor) {
     
          // Each call creates a new Material instance; repeated calls allocate a fresh one every
          // time.
          var lMaterial = new Material(Shader.Find("Unlit/Color"));
          
          lMaterial.SetColor("_Color", aColor);
          
          return lMaterial;
     }
     
     //-
     private string mGetColorName(string aName) {

          string lName = string.Empty;

          // The colour letter is taken from the character just before the first space, else from
          // the last character, so names like "matColorB (Instance)" and "matColorB" both give
          // "B".
          int lIndexOf = aName.IndexOf(" ");

          if (lIndexOf > -1) { lName = aName.Substring(lIndexOf-1,1); } else { lName = aName.Substring(aName.Length-1,1); }

          return lName;

     }

     //-
     protected void mAssignMaterials(int aColorID) {

          // Skips the reload when the colour is unchanged; subclasses reset pColorID to -1 in
          // Awake so the first call always assigns.
          if (aColorID == pColorID) { return; } //-

          string lColorFolder = "Materials/" + clGameDefs.cCOLOR_NAME[aColorID];

          // The materials array is a copy, so edits take effect only when it is written back at
          // the end.
          var lMaterials = GetComponent<Renderer>().materials;

          //-
          string lName;
      
          // Slots whose name maps to none of 0/1/2 or A/B/C keep their current material.
          for(int i=0; i<cNUMBER_OF_MATERIALS; i++) {

              // Reading .materials again each pass returns a new copy, so the name comes from the
              // material as it was before this method ran.
              lName = mGetColorName(GetComponent<Renderer>().materials[i].name); 

              if (string.CompareOrdinal(lName, "0") == 0 || string.CompareOrdinal(lName, "A") == 0) { lMaterials[i] = Resources.Load(lColorFolder + "0", typeof(Material)) as Material; }

              if (string.CompareOrdinal(lName, "1") == 0 || string.CompareOrdinal(lName, "B") == 0) { lMaterials[i] = Resources.Load(lColorFolder + "1", typeof(Material)) as Material; }

              if (string.CompareOrdinal(lName, "2") == 0 || string.CompareOrdinal(lName, "C") == 0) { lMaterials[i] = Resources.Load(lColorFolder + "2", typeof(Material)) as Material; }
          }

          GetComponent<Renderer>().materials = lMaterials;
     }
     
     //-
     protected void mAssignMaterials(ref GameObject aGO, int aColorID) {

          // Same guard as above; both doors of one obstacle share pColorID, so the caller must
          // assign every object before updating pColorID.
          if (aColorID == pColorID) { return; } //-

          string lColorFolder = "Materials/" + clGameDefs.cCOLOR_NAME[aColorID];

          // Unlike the overload above, unmatched slots stay null here rather than keeping their
          // old material.
          var lMaterials  = new Material[cNUMBER_OF_MATERIALS];

          //-
          string lName;
      
          for(int i=0; i<cNUMBER_OF_MATERIALS; i++) {

              lName = mGetColorName(aGO.GetComponent<Renderer>().materials[i].name); 

              if (string.CompareOrdinal(lName, "0") == 0 || string.CompareOrdinal(lName, "A") == 0) { lMaterials[i] = Resources.Load(lColorFolder + "0", typeof(Material)) as Material;  }
              
              if (string.CompareOrdinal(lName, "1") == 0 || string.CompareOrdinal(lName, "B") == 0) { lMaterials[i] = Resources.Load(lColorFolder + "1", typeof(Material)) as Material;  }
              
              if (string.CompareOrdinal(lName, "2") == 0 || string.CompareOrdinal(lName, "C") == 0) { lMaterials[i] = Resources.Load(lColorFolder + "2", typeof(Material)) as Material;  }
          }

          //-
          aGO.GetComponent<Renderer>().materials = lMaterials;
     }

     //-
     protected void mAssignSharedMaterials() {

          var lMaterials = new Material[cNUMBER_OF_MATERIALS];

          //-
          string lName;

          for(int i=0; i<cNUMBER_OF_MATERIALS; i++) {

              // Assumes names of the form "matColorX", where the ninth character (index 8) is the
              // letter; shorter names throw.
              lName = GetComponent<Renderer>().sharedMaterials[i].name.Substring(8, 1);

              // Renaming keeps the new material readable by the same index-8 rule on the next
              // call.
              if (string.CompareOrdinal(lName, "A") == 0) { lMaterials[i] = mGetMaterial(clGameDefs.cCOLOR[pColorID].pA); lMaterials[i].name = "matColorA"; }
              
              if (string.CompareOrdinal(lName, "B") == 0) { lMaterials[i] = mGetMaterial(clGameDefs.cCOLOR[pColorID].pB); lMaterials[i].name = "matColorB"; }

              if (string.CompareOrdinal(lName, "C") == 0) { lMaterials[i] = mGetMaterial(clGameDefs.cCOLOR[pColorID].pC); lMaterials[i].name = "matColorC"; }
          }

          //-
          GetComponent<Renderer>().sharedMaterials = lMaterials;
     }
     
     //-
     protected void mAssignSharedMaterials(ref GameObject aGO) {
     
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
