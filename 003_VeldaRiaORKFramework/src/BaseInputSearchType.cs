/*
 * Base for input search types, each reporting a detected input through FindInput.
 */
namespace VeldaRia.ORKFramework
{
	using Makinom;
	using UnityEngine;
	
	
	public abstract class BaseInputSearchType: BaseTypeData
	{
		public abstract BaseInputIDKeySetting FindInput();
	}
}
