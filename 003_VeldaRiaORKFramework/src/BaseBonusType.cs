/*
 * Base for bonus kinds; each subclass writes its share into the StatusPreviewInformation passed to
 * GetBonus.
 */
namespace VeldaRia.ORKFramework
{
	using VeldaRia.Makinom;
	
	public abstract class BaseBonusType : BaseTypeData
	{
		protected BaseBonusType() {}

		public abstract void GetBonus(StatusPreviewInformation info);
	}
}
