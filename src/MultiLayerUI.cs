/*
 * Toggle handlers for EasyTouch's auto-select, its picked-object auto-update, and whether layers
 * 8, 9 and 10 are in the 3D pickable layer mask. Each layer handler reads the current mask, sets
 * or clears one bit, and writes the mask back.
 */
using UnityEngine;

using HedgehogTeam.EasyTouch;

public class MultiLayerUI : MonoBehaviour {

	
	
	public void SetAutoSelect(bool value){
		EasyTouch.SetEnableAutoSelect( value);
	}
	
	public void SetAutoUpdate( bool value){
		EasyTouch.SetAutoUpdatePickedObject( value);
	}
	public void Layer1( bool value){
		LayerMask layerLeave = EasyTouch.Get3DPickableLayer();
		
		if ( value){
			layerLeave = layerLeave | ( 1 << 8);
		}
		else{
			// Clearing relies on De Morgan: ~(~mask | bit) equals mask & ~bit. For example, a mask
			// with layers 8 and 9 (0b1100000000) minus bit 8 leaves 0b1000000000.
			int layer = ~(int) layerLeave;
			layerLeave = ~(layer | 1 << 8) ;
		}
		EasyTouch.Set3DPickableLayer( layerLeave);
	}
	
	public void Layer2( bool value){
		LayerMask layerLeave = EasyTouch.Get3DPickableLayer();
		
		if ( value){
			layerLeave = layerLeave | ( 1 << 9);
		}
		else{
			int layer = ~(int) layerLeave;
			layerLeave = ~(layer | 1 << 9) ;
		}
		EasyTouch.Set3DPickableLayer( layerLeave);
	}
	
	public void Layer3( bool value){
		LayerMask layerLeave = EasyTouch.Get3DPickableLayer();
		
		if ( value){
			layerLeave = layerLeave | ( 1 << 10);
		}
		else{
			int layer = ~(int) layerLeave;
			layerLeave = ~(layer | 1 << 10) ;
		}
		
		EasyTouch.Set3DPickableLayer( layerLeave);
	}

}
