/*
 * Quaternion spline helpers. SquadSpline4Robust aligns the signs of four keys and builds two inner
 * control points with InnerQuadPoint, which uses Log and Exp. It blends them with Squad and
 * normalizes the result, while the other helpers do component-wise arithmetic through ref
 * parameters.
 */
using UnityEngine;

public static class QuaternionUtils {
	//squad spline interpolation, with check for angle between quaternions > 90°
	public static void SquadSpline4Robust(ref Quaternion qin, Quaternion q1, Quaternion q2, Quaternion q3, Quaternion q4, float t) {
	    Quaternion inQ1 = new Quaternion(q1.x, q1.y, q1.z, q1.w);
	    Quaternion inQ2 = new Quaternion(q2.x, q2.y, q2.z, q2.w);
	    Quaternion inQ3 = new Quaternion(q3.x, q3.y, q3.z, q3.w);
	    Quaternion inQ4 = new Quaternion(q4.x, q4.y, q4.z, q4.w);
		
		// q and -q are the same rotation, so flipping each key onto its predecessor's hemisphere
		// keeps the slerps on the shorter arc.
		if (Quaternion.Dot(inQ1, inQ2) < 0) {
			Negate(ref inQ2);
		}
		if (Quaternion.Dot(inQ2, inQ3) < 0) {
			Negate(ref inQ3);
		}
		if (Quaternion.Dot(inQ3, inQ4) < 0) {
			Negate(ref inQ4);
		}
		
	    Quaternion A = new Quaternion();
	    Quaternion B = new Quaternion();
		
	    InnerQuadPoint(inQ1, inQ2, inQ3, ref A);
	    InnerQuadPoint(inQ2, inQ3, inQ4, ref B);
	    // Only the q2 to q3 span is interpolated; q1 and q4 just shape the tangents at its ends.
	    qin = Squad(inQ2, A, B, inQ3, t);
		Normalize(ref qin);
	}
		
	public static void Normalize(ref Quaternion q1) {
		float invLength;
		float normsq = NormSquared(q1);
		// A zero quaternion is left unchanged rather than divided by zero.
		if (normsq > 0.0f) {
			invLength = 1 / Mathf.Sqrt(normsq);
		}
		else {
			invLength = 1.0f;
		}
		q1.x *= invLength;
		q1.y *= invLength;
		q1.z *= invLength;
		q1.w *= invLength;
	}
	
	public static Quaternion Squad(Quaternion p, Quaternion a, Quaternion b, Quaternion q, float t) {
		Quaternion pq = Quaternion.Slerp(p, q, t);
		Quaternion ab = Quaternion.Slerp(a, b, t);
		// The weight 2t(1-t) is 0 at t=0 and t=1, so the curve passes exactly through p and q.
		return Quaternion.Slerp(pq, ab, 2f * t * (1f - t));
	}
	
	public static void InnerQuadPoint(Quaternion p1, Quaternion p2, Quaternion p3, ref Quaternion qtarget) {
		Quaternion q1 = new Quaternion();
		Quaternion q2 = new Quaternion();
		
		Quaternion res3 = new Quaternion();
		Quaternion res4 = new Quaternion();
		Quaternion conj = new Quaternion();
		conj.x = -p2.x;
		conj.y = -p2.y;
		conj.z = -p2.z;
		conj.w = p2.w;
	
		res4 = conj;
		res4 *= p1;
		q1 = Log(res4);
		
		res4 = conj;
		res4 *= p3;
		q2 = Log(res4);
		
		res3 = q1;
		Add(ref res3, q2);
	    // Averages the two logs and negates them, giving a = p2 * exp(-(log(p2*p1)+log(p2*p3))/4)
	    // with p2 conjugated.
	    Multiply(ref res3, -0.25f);
	    
	    q1 = Exp(res3);
	    qtarget = p2 * q1;
	}
	
	public static Quaternion Log(Quaternion q1) {	
		float theta = 1.0f;
		
		float tempw;
		
		// Clamping w to [-1,1] keeps Acos from returning NaN on slightly denormalized input.
		if (q1.w > 1f) {
			tempw = 1f;
		}
		else if (q1.w < -1f) {
			tempw = -1f;
		}
		else {
			tempw = q1.w;
		}
		
		float acos = Mathf.Acos(tempw);
		
		float sin = Mathf.Sin(acos);
		
		// When sin is exactly 0, as at w=1, theta stays 1 and the vector part is returned
		// unscaled.
		if (sin != 0) {
			theta = acos / sin;
		}
		
		return new Quaternion(q1.x * theta,
	                    q1.y * theta,
	                    q1.z * theta,
	                    0);
	}
	
	public static Quaternion Exp(Quaternion q1) {
		float theta = Length(q1);
		float st;
		
		// A zero input gives (0,0,0,cos 0), the identity.
		if (theta != 0) {
			st = Mathf.Sin(theta) / theta;
		}
		else {
			st = 0.0f;
		}
		
		return new Quaternion(	q1.x * st,
	                        	q1.y * st,
	                        	q1.z * st,
	                        	Mathf.Cos(theta));
	}
	
	public static void Negate(ref Quaternion q1) {
		q1.x *= -1;
		q1.y *= -1;
		q1.z *= -1;
		q1.w *= -1;
	}
	
	public static float NormSquared(Quaternion q1) {
		float x = q1.x;
		float y = q1.y;
		float z = q1.z;
		float w = q1.w;
		return x * x + y * y + z * z + w * w;
	}
	
	public static float Norm(Quaternion q1) {
		return Mathf.Sqrt(NormSquared(q1));
	}
	
	public static float Length(Quaternion q1) {
		return Norm(q1);
	}
	
	public static void Multiply(ref Quaternion a, float b) {
		a.x *= b;
    	a.y *= b;
    	a.z *= b;
    	a.w *= b;
	}

	public static void Substract(ref Quaternion a, Quaternion b) {
		a.x -= b.x;
    	a.y -= b.y;
    	a.z -= b.z;
    	a.w -= b.w;
	}
	
	public static void Add(ref Quaternion a, Quaternion b) {
		a.x += b.x;
    	a.y += b.y;
    	a.z += b.z;
    	a.w += b.w;
	}
}
