/*
 * Builds terrain heights from several noise layers, each at its own scale with an offset seed,
 * shifted up by 50, and populateVoxmap turns h.cc and z into a voxel type per cell.
 */
using UnityEngine;
using System;

[System.Serializable]
public class originalGenerator : Generator {
	public override int getHeight(int x, int y) {
		double total; double power; double hillness; double hFac;
		total = (this.noise(x, y, this.seed, 1000) * 5 - 1) * 5;
		power = (1 + this.noise(x, y, this.seed + 1, 50)) / 2 * 5;
		// Below -1, power is divided by -total, so deeper values get a smaller lift; total -4 with
		// power 2.5 adds 0.625.
		if(total < -1) power = power / (-total);
		total += power;
		// Values of 4 or more are halved plus 2, so 6 becomes 5.
		if(total >= 4) total = total / 2 + 2;
		
		hillness = 10 + (this.noise(x, y, this.seed + 3, 150) * 30 + this.noise(x, y, this.seed + 4, 50) * 5); 
		hFac = hillness - total;
		if(hFac > 0 && total > 2){
			total = total + (((total - 2) / 15) * hFac);
		}
		
		if(total > 0){
			total = total + this.noise(x, y, this.seed + 2, 20);
		}
		if(total < 1) total = total + 1;
		if(total < 0) total = total * 1.5;
		
		total = Mathf.Floor((float)total);
		
		total += 50;
		return (int)total;
	}
	
	public override int populateVoxmap(int x, int y, int z, Check h) {
		int vox;
		
		// When h.cc exceeds 52, z equal to h.cc gives 1 and lower z gives 2; otherwise z up to
		// h.cc gives 3; higher z is 0.
		if(h.cc == z && h.cc > 52){
			vox = 1;
		}
		else if(z < h.cc && h.cc > 52){
			vox = 2;
		}
		else if(z <= h.cc && h.cc <= 52){
			vox = 3;
		}
		else{
			vox = 0;
		}
		return vox;
	}
}
