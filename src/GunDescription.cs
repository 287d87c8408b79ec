/*
 * Holds one shop gun's display data, its purchase flag and its equipped value. The three methods
 * only overwrite these fields and do no checks, so callers own the values' meaning and ranges.
 */
using UnityEngine;
using System.Security;
public class GunDescription : MonoBehaviour
{
	public string Name = "";
	public Sprite GunImage;
	public int Price;
	public float Accuracy;
	public float Damage;
	public float Range;
	public bool Purchased;
    public int Equipped;
	public void PopulateDescription(string _Name, Sprite _GunImage, int _Price, float _Accuracy,float _Damage, float _Range)
	{
		Name = _Name; 
		GunImage = _GunImage;
		Price = _Price;
		Accuracy = _Accuracy;
		Damage = _Damage;
		Range = _Range; 
		
	}
	public void OnGunPurchase(bool _Purchased)
	{
		Purchased = _Purchased;
	}
	public void OnGunEquip(int _Equipped)
	{
		Equipped = _Equipped;
	}
}
