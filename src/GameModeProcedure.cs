using UnityEngine;public abstract class BaseModePrucedure : BaseGamePrucedure
{
   
}
