/*
 * Holds the player's tank, which starts with the missile and switches between weapons from the
 * shared weapon table. Loading the last weapon restores it from PlayerPrefs, and switching saves
 * it. Both paths refresh the UI.
 */
using com.torvazo.domain.units.weapons;
using UnityEngine;

namespace com.torvazo.domain.units.tanks
{
	/// <summary>
	/// The player's tank: its speed and the weapon last chosen, which is kept in PlayerPrefs.
	/// </summary>
	public class Tank : Unit
	{
		private const string LAST_WEAPON = "LastWeapon";

		public Tank()
		{
			speed = 0.02f;
			// Load returns early once the table is filled, so building more tanks does not reread
			// the file.
			WeaponsInfo.instance.Load();
			weapon = new Weapon(WeaponType.eMissile, WeaponsInfo.instance.weaponsInfo[WeaponType.eMissile]);
		}

		public void LoadLastWeapon()
		{
			// Without a saved key, GetInt gives 0, so the tank takes the weapon whose WeaponType
			// value is 0.
			setWeapon(PlayerPrefs.GetInt(LAST_WEAPON));
		}

		public void switchWeapon(int index)
		{
			setWeapon(index);
			PlayerPrefs.SetInt(LAST_WEAPON, index);
			SoundController.instance.Play(SoundType.ChangeWeapon);
		}

		private void setWeapon(int index)
		{
			// The index must be a WeaponType present in the table, or the lookup throws
			// KeyNotFoundException.
			WeaponType type = (WeaponType)index;
			weapon = new Weapon(type, WeaponsInfo.instance.weaponsInfo[type]);
			GameFacade.instance.gameController.uiController.RefreshWeapon(index);
		}
	}
}
