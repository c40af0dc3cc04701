/*
 * Lists the eleven enemy types: an integer ID constant for each, the count, an asset path prefix,
 * and cTYPES_DEF, which pairs each ID with a name string and a letter string.
 */
using UnityEngine;

//------------------------------------------------------------------------------------------------------------------------

     public class clEnemyDefs {
     
          //- TypeIDs
          public const  int       cTYPE_COUNT = 11;
          public static readonly string cASSET_PATH = "Enemies/Enemy_";

          //-
          public const int cENEMY_A = 0;
          public const int cENEMY_B = 1;
          public const int cENEMY_C = 2;
          public const int cENEMY_D = 3;
          public const int cENEMY_E = 4;
          public const int cENEMY_F = 5;
          public const int cENEMY_G = 6;
          public const int cENEMY_H = 7;
          public const int cENEMY_I = 8;
          public const int cENEMY_J = 9;
          /// <summary>
          /// IDs run from 0 to 10 with no gaps, and cTYPES_DEF lists them in the same order, so
          /// cTYPES_DEF[cENEMY_K] is the "Enemy_K" entry; a new type needs a constant, an entry and
          /// a larger cTYPE_COUNT, since the array size must equal its initializer count.
          /// </summary>
          public const int cENEMY_K = 10;

          //- Type Info
          public static clGameDefs.stAssetDef[] cTYPES_DEF = new clGameDefs.stAssetDef[cTYPE_COUNT] {

               new clGameDefs.stAssetDef(cENEMY_A, "Enemy_A", "A"),
               new clGameDefs.stAssetDef(cENEMY_B, "Enemy_B", "B"),
               new clGameDefs.stAssetDef(cENEMY_C, "Enemy_C", "C"),
               new clGameDefs.stAssetDef(cENEMY_D, "Enemy_D", "D"),
               new clGameDefs.stAssetDef(cENEMY_E, "Enemy_E", "E"),
               new clGameDefs.stAssetDef(cENEMY_F, "Enemy_F", "F"),
               new clGameDefs.stAssetDef(cENEMY_G, "Enemy_G", "G"),
               new clGameDefs.stAssetDef(cENEMY_H, "Enemy_H", "H"),
               new clGameDefs.stAssetDef(cENEMY_I, "Enemy_I", "I"),
               new clGameDefs.stAssetDef(cENEMY_J, "Enemy_J", "J"),
               new clGameDefs.stAssetDef(cENEMY_K, "Enemy_K", "K"),
          };
     }
