/*
 * Uses the same noise height formula as originalGenerator but without the +50 shift, and fills a
 * two-layer map. Layer z 0 gets a tile index from which neighbours are positive, layer z 1 gets 1
 * where h.cc exceeds 7, and higher z stays 0.
 */
using UnityEngine;
using System;

[System.Serializable]
public class topDown : Generator {
	public override int getHeight(int x, int y) {
		double total; double power; double hillness; double hFac;
		total = (this.noise(x, y, this.seed, 1000) * 5 - 1) * 5;
		power = (1 + this.noise(x, y, this.seed + 1, 50)) / 2 * 5;
		if(total < -1) power = power / (-total);
		total += power;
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
		
		return (int)total;
	}
	
	public override int populateVoxmap(int x, int y, int z, Check h) {
		int vox = 0;
		
		if(z == 0){
			// Each positive neighbour among tc, cl, cr and bc sets its own decimal digit in xf, so
			// every combination gives a distinct code. All sixteen codes are mapped; cl and bc
			// positive gives 1010 and tile 8.
			if(h.cc <= 0){
				int xf = 0;
				if(h.tc > 0) xf += 1;
				if(h.cl > 0) xf += 10;
				if(h.cr > 0) xf += 100;
				if(h.bc > 0) xf += 1000;
				if(xf == 0) vox = 6;
				else if(xf == 10) vox = 5;
				else if(xf == 100) vox = 7;
				else if(xf == 1) vox = 3;
				else if(xf == 1000) vox = 9;
				else if(xf == 11) vox = 2;
				else if(xf == 101) vox = 4;
				else if(xf == 1010) vox = 8;
				else if(xf == 1100) vox = 10;
				else if(xf == 111) vox = 11;
				else if(xf == 1110) vox = 12;
				else if(xf == 1011) vox = 13;
				else if(xf == 1101) vox = 14;
				else if(xf == 110) vox = 15;
				else if(xf == 1001) vox = 16;
				else if(xf == 1111) vox = 1;
			}
			else {vox = 1;}
		}
		else if(z == 1){
			// Otherwise the initial 0 is kept.
			if(h.cc > 7) vox = 1;
		}
		else{
			vox = 0;
		}
		return vox;
	}
}
