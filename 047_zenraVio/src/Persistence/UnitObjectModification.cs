/*
 * Whether to leave an object unchanged or convert it between the current unit and mm.
 */
namespace zenraVio.Persistence
{
   [CreatedBy( "Sample Author", "01/06/06",
Url="http://www.garvinix.example",Contact="sample.author@garvinix.example")]
   public enum UnitObjectModification
   {
      DontChangeObject,
      ChangeObjectFrom_CurrentUnitTomm,
      ChangeObjectFrom_mmToCurrentUnit
   }
}
