using UnityEngine;
using UnityScript.Lang;

/// <summary>
/// <para>Because the top and sides are different when it comes to texture coordinates</para>
/// <para>there needs to be two classes to assign the vertices to each submesh</para> 
/// </summary> 
[System.Serializable] 
public class TexturePosition { 
	public float x; 
	public float y; 
}

[System.Serializable] 
public class Sides { 
	public TexturePosition front; 
	public TexturePosition back; 
	public TexturePosition left; 
	public TexturePosition right; 
	public TexturePosition top; 
	public TexturePosition bottom; 
}
[System.Serializable]
public class TextureAssign	{
	public bool topDown;
	public int rows = 2;
	public int columns = 2;
	
	public Sides[] index;
	public TexturePosition[] topDownIndex;
	
	/// <summary>
	/// Maps a face corner (x, y in 0..1) to atlas UVs. side 0 front, 1 back, 2 left, 3 right, 4
	/// bottom, anything else top. In topDown mode side is ignored and topDownIndex is used.
	/// </summary>
	public virtual Vector2 getVector(float x,float y, int block, int side) {
		TexturePosition txt = null;
		var rx = 0.0f;
		var ry = 0.0f;
		if(!this.topDown) {
		if(side == 0)txt = this.index[block].front;
		else if(side == 1)txt = this.index[block].back;
		else if(side == 2)txt = this.index[block].left;
		else if(side == 3)txt = this.index[block].right;
		else if(side == 4)txt = this.index[block].bottom;
		else txt = this.index[block].top;
		} else {
			txt = this.topDownIndex[block];
		}
		
		rx = (x / this.columns) + (txt.x / this.columns); 
		// Atlas rows count from the top. rows = 2, txt.y = 0, y = 1 gives ry = 1 - 0 - 0.5 + 0.5 =
		// 1.0.
		ry = (1.0f - txt.y / this.rows - 1.0f / this.rows) + (y / this.rows); 
		return new Vector2(rx,ry); 
	}
}


[System.Serializable]
public class Check	{
	public int tl;
	public int tc;
	public int tr;
	public int cl;
	public int cc;
	public int cr;
	public int bl;
	public int bc;
	public int br;
}

[System.Serializable]
public class Generator : MonoBehaviour {
	private int[][] grad3 = new int[][]{new int[]{1,1,0},new int[]{-1,1,0},new int[]{1,-1,0},new int[]{-1,-1,0},new int[]{1,0,1},new int[]{-1,0,1},new int[]{1,0,-1},new int[]{-1,0,-1},new int[]{0,1,1},new int[]{0,-1,1},new int[]{0,1,-1},new int[]{0,-1,-1}};

	
	public TextureAssign blockIndex;
	public int seed;
	
	// Returns a value from 0 to 255
	public virtual int getHeight(int x, int y) {
		return 0;
	}
	
	/// <summary>
	/// Populates the voxmap. Can check surrounding chunks.
	/// </summary>
	/// <returns>
	/// The voxmap.
	/// </returns>
	/// <param name='x'>
	/// Global X.
	/// </param>
	/// <param name='y'>
	/// Global Y.
	/// </param>
	/// <param name='z'>
	/// Global Z.
	/// </param>
	/// <param name='h'>
	/// surrounding chunks for checking.
	/// </param>
	public virtual int populateVoxmap(int x,int y, int z,Check h) {
		return 0;
	}
	
	private float dot(int[] g, float x,float y) {
		return g[0] * x + g[1] * y;
	}
	
	/// <summary>
	/// Generic Hash Function
	/// </summary>
	/// <returns>
	/// The function.
	/// </returns>
	/// <param name='x'>
	/// The X value.
	/// </param>
	/// <param name='y'>
	/// The Y value.
	/// </param>
	/// <param name='seedToUse'>
	/// Seed to use.
	/// </param>
	public virtual int hashFunction(int x,int y, int seedToUse)
	{
		var a = unchecked((int)0x9e3779b9 + x);
		var b = unchecked((int)0x9e3779b9 + y);
		var c = seedToUse;
		
		a = a-b; 
		a = a-c; 
		a = a^(c >> 13);
		b = b-c; 
		b = b-a; 
		b = b^(a << 8); 
		c = c-a; 
		c = c-b; 
		c = c^(b >> 13);
		a = a-b; 
		a = a-c; 
		a = a^(c >> 12);
		b = b-c; 
		b = b-a; 
		b = b^(a << 16); 
		c = c-a; 
		c = c-b; 
		c = c^(b >> 5);
		a = a-b; 
		a = a-c; 
		a = a^(c >> 3);
		b = b-c; 
		b = b-a; 
		b = b^(a << 10); 
		c = c-a; 
		c = c-b; 
		c = c^(b >> 15);
		
		c += 12;
		
		a = a-b; 
		a = a-c; 
		a = a^(c >> 13);
		b = b-c; 
		b = b-a; 
		b = b^(a << 8); 
		c = c-a; 
		c = c-b; 
		c = c^(b >> 13);
		a = a-b; 
		a = a-c; 
		a = a^(c >> 12);
		b = b-c; 
		b = b-a; 
		b = b^(a << 16); 
		c = c-a; 
		c = c-b; 
		c = c^(b >> 5);
		a = a-b; 
		a = a-c; 
		a = a^(c >> 3);
		b = b-c; 
		b = b-a; 
		b = b^(a << 10); 
		c = c-a; 
		c = c-b; 
		c = c^(b >> 15);
		
		// Clearing the sign bit keeps the result non-negative, so % 12 in noise always gives a
		// valid grad3 index.
		return c &int.MaxValue;
	}
	
	/// <summary>
	/// Simplex noise 2d Function
	/// </summary>
	/// <returns>
	/// The perlin noise.
	/// </returns>
	/// <param name='xin'>
	/// X value.
	/// </param>
	/// <param name='yin'>
	/// Y value.
	/// </param>
	/// <param name='sd'>
	/// Seed to use.
	/// </param>
	/// <param name='wl'>
	/// Divisor that scales the input coordinates.
	/// </param>
	public virtual double noise(float xin,float yin, int sd, int wl) {
		
		xin /= wl;
		yin /= wl;
		double n0; double n1; double n2; // Noise contributions from the three corners 
		// Skew the input space to determine which simplex cell we're in 
		var F2 = 0.5 * (Mathf.Sqrt(3.0f) - 1.0f);
		var s = (xin + yin) * F2;  // Hairy factor for 2D 
		// Example: xin = yin = 1 gives s ≈ 0.732, so i = j = 1.
		var i = (int)(Mathf.Floor((float)(xin + s)));
		var j = (int)(Mathf.Floor((float)(yin + s)));
		double G2 = (3.0f - Mathf.Sqrt(3.0f)) / 6.0f;
		var t = (i + j) * G2;
		var X0 = i - t; // Unskew the cell origin back to (x,y) space 
		var Y0 = j - t;
		var x0 = xin - X0; // The x,y distances from the cell origin 
		var y0 = yin - Y0;
		
		// For the 2D case, the simplex shape is an equilateral triangle.
		// Determine which simplex we are in.
		int i1; int j1; // Offsets for second (middle) corner of simplex in (i,j) coords 
		if(x0>y0) {
			i1=1; 
			j1=0;   // lower triangle, XY order: (0,0)->(1,0)->(1,1) 
		}else {
			i1=0; 
			j1=1;      // upper triangle, YX order: (0,0)->(0,1)->(1,1) 
		}
		
		// A step of (1,0) in (i,j) means a step of (1-c,-c) in (x,y), and
		// a step of (0,1) in (i,j) means a step of (-c,1-c) in (x,y), where
		// c = (3-sqrt(3))/6 
		
		var x1 = x0 - i1 + G2; // Offsets for middle corner in (x,y) unskewed coords 
		var y1 = y0 - j1 + G2;
		var x2 = x0 - 1.0f + 2.0f * G2; // Offsets for last corner in (x,y) unskewed coords 
		var y2 = y0 - 1.0f + 2.0f * G2;
		
		// Work out the hashed gradient indices of the three simplex corners
		var gi0 = this.hashFunction(i, j,sd) % 12; 
		var gi1 = this.hashFunction(i + i1, j + j1,sd) % 12; 
		var gi2 = this.hashFunction(i + 1, j + 1,sd) % 12;
		
		// Calculate the contribution from the three corners 
		double t2 = 0.5f - x0 * x0 - y0 * y0; 
		if(t2<0) n0 = 0.0f; 
		else { 
			t2 *= t2; 
			n0 = t2 * t2 * this.dot(this.grad3[gi0],(float)x0,(float)y0);  // (x,y) of grad3 used for 2D gradient 
		}
		double t1 = 0.5f - x1 * x1 - y1 * y1; 
		if(t1<0) n1 = 0.0f; 
		else { 
			t1 *= t1; 
			n1 = t1 * t1 * this.dot(this.grad3[gi1],(float)x1,(float)y1); 
		}
		double t0 = 0.5f - x2 *x2 - y2 * y2; 
		if(t0 <0) n2 = 0.0f;
		else { 
			t0 *= t0; 
			n2 = t0 * t0 * this.dot(this.grad3[gi2],(float)x2,(float)y2); 
		}

		// Add contributions from each corner to get the final noise value.
		// The result is scaled to return values in the interval [-1,1].
		return 70.0f * (n0 + n1 + n2); 
	}
	/// <summary>
	/// Generates a chunk and populates its mesh
	/// </summary>
	/// <returns>
	/// The chunk.
	/// </returns>
	/// <param name='pos'>
	/// Position for generation of chunk.
	/// </param>
	/// <param name='mesh'>
	/// Mesh.
	/// </param>
	/// <param name='chunkSize'>
	/// Chunk size.
	/// </param>
	/// <param name='seed'>
	/// Seed.
	/// </param>
	public virtual void generateChunk (Vector3 pos, Mesh mesh, Vector3 chunkSize, int seed) {
		var verts = new Array();
		var uv = new Array();
		var tris = new Array();
		var count = 0;
		
		//generate one layer more all around to remove faces
		var voxmap = new byte[(int)((chunkSize.x + 2) * (chunkSize.z + 2) * chunkSize.y)];
		
		//creating first 2d height map:
		var hMap1stLayer = new int[(int)((chunkSize.x + 4) * (chunkSize.z + 4))];
		//because chunk x and z is 32 to 30:
		float xp = pos.x - 1;
		float zp = pos.z - 1;
		for(var x = 0; x < (chunkSize.x + 4); x++) {
			for(var z = 0; z < (chunkSize.z  + 4); z++) {
				//generate terrain for the 2d height map:
				float gx = xp - 2 + x;
				float gz = zp - 2 + z;
				// The row stride is chunkSize.x + 4 while z runs to chunkSize.z + 4. This layout,
				// like the voxmap one, assumes chunkSize.x equals chunkSize.z.
				hMap1stLayer[(int)(x*(chunkSize.x + 4) + z)] = this.getHeight((int)gx,(int)gz);
			}
		}
		
		for(var x = 0; x < (chunkSize.x + 2); x++) {
			for(var z = 0; z < (chunkSize.z + 2); z++) {
				// World column of voxmap cell x is pos.x - 2 + x, which matches ch.cc.
				float xo = xp - 1 + x;
				float zo = zp - 1 + z;
				//creating 3x3 check for splines
				var ch = new Check();
				var xhelp = x - 1;
				var zhelp = z - 1;
				ch.tl = hMap1stLayer[(int)(x*(chunkSize.x+4) + z)];
				ch.tc = hMap1stLayer[(int)(x*(chunkSize.x+4) + z + 1)];
				ch.tr = hMap1stLayer[(int)(x*(chunkSize.x+4) + z + 2)];
				ch.cl = hMap1stLayer[(int)((x + 1)*(chunkSize.x+4) + z)];
				ch.cc = hMap1stLayer[(int)((x + 1)*(chunkSize.x+4) + z + 1)];
				ch.cr = hMap1stLayer[(int)((x + 1)*(chunkSize.x+4) + z + 2)];
				ch.bl = hMap1stLayer[(int)((x + 2)*(chunkSize.x+4) + z)];
				ch.bc = hMap1stLayer[(int)((x + 2)*(chunkSize.x+4) + z + 1)];
				ch.br = hMap1stLayer[(int)((x + 2)*(chunkSize.x+4) + z + 2)];
				for(var y = 0; y < chunkSize.y; y++) {
					//add layer of one block around chunk
					//populate the voxmap
					voxmap[(int)(x*((chunkSize.x + 2)*chunkSize.y) + z*chunkSize.y + y)] = (byte)this.populateVoxmap((int)(xo),(int)(zo),y,ch);
					// Generate faces only if the neighbouring block is air
					if(xhelp > 0 && zhelp > 0 && voxmap[(int)(xhelp*((chunkSize.x + 2)*chunkSize.y) + zhelp*chunkSize.y + y)] != 0) {
						// Voxel values are block index + 1, and 0 means air.
						var val = voxmap[(int)(xhelp*((chunkSize.x + 2)*chunkSize.y) + zhelp*chunkSize.y + y)] - 1;
						//left
						if(voxmap[(int)((xhelp-1)*((chunkSize.x + 2)*chunkSize.y) + zhelp*chunkSize.y + y)] == 0) {
							verts.Add(new Vector3(xhelp - 1,y,zhelp - 1));
							verts.Add(new Vector3(xhelp - 1,y,zhelp));
							verts.Add(new Vector3(xhelp - 1,y + 1,zhelp));
							verts.Add(new Vector3(xhelp - 1,y + 1,zhelp - 1));
							uv.Add(this.blockIndex.getVector(1.0f,0.0f,val,0)); 
							uv.Add(this.blockIndex.getVector(0.0f,0.0f,val,0)); 
							uv.Add(this.blockIndex.getVector(0.0f,1.0f,val,0)); 
							uv.Add(this.blockIndex.getVector(1.0f,1.0f,val,0)); 
							// Four vertices per quad shared by two triangles. The winding differs
							// per face so each one faces outward. count is the base index of the
							// quad.
							tris.Add(count);
							tris.Add(count+1);
							tris.Add(count+2);
							tris.Add(count+3);
							tris.Add(count);
							tris.Add(count+2);
							count+=4;
						}
						//right
						if(voxmap[(int)((xhelp+1)*((chunkSize.x + 2)*chunkSize.y) + zhelp*chunkSize.y + y)] == 0) {
							verts.Add(new Vector3(xhelp,y,zhelp - 1));
							verts.Add(new Vector3(xhelp,y + 1,zhelp));
							verts.Add(new Vector3(xhelp,y,zhelp));
							verts.Add(new Vector3(xhelp,y + 1,zhelp - 1));
							uv.Add(this.blockIndex.getVector(0.0f,0.0f,val,1));
							uv.Add(this.blockIndex.getVector(1.0f,1.0f,val,1));
							uv.Add(this.blockIndex.getVector(1.0f,0.0f,val,1));
							uv.Add(this.blockIndex.getVector(0.0f,1.0f,val,1));
							tris.Add(count);
							tris.Add(count+1);
							tris.Add(count+2);
							tris.Add(count);
							tris.Add(count+3);
							tris.Add(count+1);
							count+=4;
						}
						//back
						if(voxmap[(int)(xhelp*((chunkSize.x + 2)*chunkSize.y) + (zhelp-1)*chunkSize.y + y)] == 0) {
							verts.Add(new Vector3(xhelp - 1,y,zhelp - 1));
							verts.Add(new Vector3(xhelp,y + 1,zhelp - 1));
							verts.Add(new Vector3(xhelp,y,zhelp - 1));
							verts.Add(new Vector3(xhelp - 1,y + 1,zhelp - 1));
							uv.Add(this.blockIndex.getVector(0.0f,0.0f,val,2));
							uv.Add(this.blockIndex.getVector(1.0f,1.0f,val,2));
							uv.Add(this.blockIndex.getVector(1.0f,0.0f,val,2));
							uv.Add(this.blockIndex.getVector(0.0f,1.0f,val,2));
							tris.Add(count);
							tris.Add(count+1);
							tris.Add(count+2);
							tris.Add(count);
							tris.Add(count+3);
							tris.Add(count+1);
							count+=4;
						}
						//front
						if(voxmap[(int)(xhelp*((chunkSize.x + 2)*chunkSize.y) + (zhelp+1)*chunkSize.y + y)] == 0) {
							verts.Add(new Vector3(xhelp - 1,y,zhelp));
							verts.Add(new Vector3(xhelp,y,zhelp));
							verts.Add(new Vector3(xhelp,y + 1,zhelp));
							verts.Add(new Vector3(xhelp - 1,y + 1,zhelp));
							uv.Add(this.blockIndex.getVector(1.0f,0.0f,val,3));
							uv.Add(this.blockIndex.getVector(0.0f,0.0f,val,3));
							uv.Add(this.blockIndex.getVector(0.0f,1.0f,val,3));
							uv.Add(this.blockIndex.getVector(1.0f,1.0f,val,3));
							tris.Add(count);
							tris.Add(count+1);
							tris.Add(count+2);
							tris.Add(count);
							tris.Add(count+2);
							tris.Add(count+3);
							count+=4;
						}
						//bottom
						if(y-1 == -1 || voxmap[(int)(xhelp*((chunkSize.x + 2)*chunkSize.y) + zhelp*chunkSize.y + y - 1)] == 0) {
							verts.Add(new Vector3(xhelp - 1,y,zhelp - 1));
							verts.Add(new Vector3(xhelp,y,zhelp));
							verts.Add(new Vector3(xhelp - 1,y,zhelp));
							verts.Add(new Vector3(xhelp,y,zhelp - 1));
							uv.Add(this.blockIndex.getVector(0.0f,0.0f,val,4));
							uv.Add(this.blockIndex.getVector(1.0f,1.0f,val,4));
							uv.Add(this.blockIndex.getVector(1.0f,0.0f,val,4));
							uv.Add(this.blockIndex.getVector(0.0f,1.0f,val,4));
							tris.Add(count);
							tris.Add(count+1);
							tris.Add(count+2);
							tris.Add(count);
							tris.Add(count+3);
							tris.Add(count+1);
							count+=4;
						}
						//top
						if(y+1 > chunkSize.y-1 || voxmap[(int)(xhelp*((chunkSize.x + 2)*chunkSize.y) + zhelp*chunkSize.y + y + 1)] == 0) {
							verts.Add(new Vector3(xhelp - 1,y + 1,zhelp - 1));
							verts.Add(new Vector3(xhelp - 1,y + 1,zhelp));
							verts.Add(new Vector3(xhelp,y + 1,zhelp));
							verts.Add(new Vector3(xhelp,y + 1,zhelp - 1));
							uv.Add(this.blockIndex.getVector(0.0f,1.0f,val,5)); 
							uv.Add(this.blockIndex.getVector(1.0f,1.0f,val,5)); 
							uv.Add(this.blockIndex.getVector(1.0f,0.0f,val,5)); 
							uv.Add(this.blockIndex.getVector(0.0f,0.0f,val,5));
							tris.Add(count);
							tris.Add(count+1);
							tris.Add(count+2);
							tris.Add(count);
							tris.Add(count+2);
							tris.Add(count+3);
							count+=4;
						}
					}
				}
			}
		}
		
		// Clearing first stops old triangles from indexing past the new, shorter vertex array.
		mesh.Clear();
		// Vertices must be assigned before triangles, because Unity checks triangle indices
		// against the vertex count.
		mesh.vertices = (Vector3[])verts.ToBuiltin(typeof(Vector3));
		mesh.uv = (Vector2[])uv.ToBuiltin(typeof(Vector2));
		mesh.triangles = (int[])tris.ToBuiltin(typeof(int));
		// recalulate the normals sot lighting works correctly
		mesh.RecalculateNormals();
		//remove local vars to clean memory
		voxmap = null;
		hMap1stLayer = null;
		verts = null;
		uv = null;
		tris = null;
	}

}
