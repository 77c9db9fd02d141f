/*
 * Turns enum values into zero-based array indices or a bool. CheckBoxType, Position and Place are
 * shifted down by one, so value 1 becomes index 0 and value 0 becomes -1.
 */
using UnityEngine;

//! Namespaces

namespace CustomExtensions
{
  public static class EnumExtensions
  {
    #region MenuSelectUI
    public static int ToIndex(this EquipSellAllPopupUI.CheckBoxType boxType)
    {
      return (int)boxType - 1;
    }
    #endregion 
     
    #region HeroInfo
    public static int ToIndex(this HeroEnum.Position position)
    {
      return (int)position - 1;
    }
    #endregion 

    #region EquipInfo
    public static int ToIndex(this EquipEnum.Place place)
    {
      return (int)place - 1;
    }

    public static int ToIndex(this EquipEnum.Rarity rarity)
    {
      // Unlike the other ToIndex methods, Rarity is not shifted, so value 0 maps to index 0.
      return (int)rarity;
    }
    #endregion 
   
    #region StoveGameListener
    public static bool ToBool(this StoveGameListener.PushStateEnum pushState)
    {
      bool result = false;
      if (pushState == StoveGameListener.PushStateEnum.kOn)
      {
        result = true;
      }
      return result;
    }
    #endregion
  }
}
