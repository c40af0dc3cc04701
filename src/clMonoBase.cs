/*
 * Gives level pieces a cached transform, the type, id, colour, side and behaviour values that
 * mDefaults stores, and a way to swap their renderer materials to another colour set. Awake caches
 * transform into pTransform for subclasses. Each material swap reads the last character of each
 * material's base name as its slot and loads the matching material from Resources under the
 * colour's folder.
 */
using UnityEngine;

/// <summary>
/// Base of every level piece script: the pooled asset's type and id, the values that the pattern
/// data hands to mDefaults, and the colour material helpers that enemies and barriers share.
/// </summary>
public class clMonoBase : MonoBehaviour
{
     public enum enSide { Left, Right, Middle }

     public const int cNUMBER_OF_MATERIALS = 3;

     //-
     public int pType;
     public int pID;
     public int pColorID;
     public enSide pSide;
     public int pBehavior;
     public bool pEnabled;
     public float pDeltaTime;
     public Transform pTransform;

     //-
     public virtual void Awake() {

          pTransform = transform;
     }

     //-
     public virtual void mDefaults(int aType, int aID, int aColorID, int aSide, int aBehavior) {

          pType = aType;
          pID = aID;
          pColorID = aColorID;
          // The int maps by declaration order: 0 is Left, 1 Right, 2 Middle.
          pSide = (enSide)aSide;
          pBehavior = aBehavior;
     }

     //-
     public virtual void mDefaults(int aType, int aID) {

          pType = aType;
          pID = aID;
     }

     //-
     private string mGetColorName(string aName) {

          string lName = string.Empty;

          // The slot character is the one just before the first space, because instanced materials
          // are named like "Enemy1 (Instance)": the space is at 6, so Substring(5,1) gives "1".
          // Without a space, the last character is taken.
          int lIndexOf = aName.IndexOf(" ");

          if (lIndexOf > -1) { lName = aName.Substring(lIndexOf-1,1); } else { lName = aName.Substring(aName.Length-1,1); }

          return lName;

     }

     //-
     protected void mAssignMaterials(int aColorID) {

          // The colour is compared with pColorID, which only the five-argument mDefaults sets in
          // the shown code.
          if (aColorID == pColorID) { return; } //-

          string lColorFolder = "Materials/" + clGameDefs.cCOLOR_NAME[aColorID];

          // The array edits only take effect once it is assigned back to the renderer below.
          var lMaterials = GetComponent<Renderer>().materials;

          //-
          string lName;
      
          for(int i=0; i<cNUMBER_OF_MATERIALS; i++) {

              lName = mGetColorName(GetComponent<Renderer>().materials[i].name); 

              // The letters A, B and C stand for slots 0, 1 and 2; a material with any other
              // suffix keeps its current material.
              if (string.CompareOrdinal(lName, "0") == 0 || string.CompareOrdinal(lName, "A") == 0) { lMaterials[i] = Resources.Load(lColorFolder + "0", typeof(Material)) as Material; }

              if (string.CompareOrdinal(lName, "1") == 0 || string.CompareOrdinal(lName, "B") == 0) { lMaterials[i] = Resources.Load(lColorFolder + "1", typeof(Material)) as Material; }

              if (string.CompareOrdinal(lName, "2") == 0 || string.CompareOrdinal(lName, "C") == 0) { lMaterials[i] = Resources.Load(lColorFolder + "2", typeof(Material)) as Material; }
          }

          GetComponent<Renderer>().materials = lMaterials;
     }
     
     //-
     protected void mAssignMaterials(ref GameObject aGO, int aColorID) {

          if (aColorID == pColorID) { return; } //-

          string lColorFolder = "Materials/" + clGameDefs.cCOLOR_NAME[aColorID];

          // This array starts empty, so any slot whose suffix matches none of the checks is left
          // null.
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
}
