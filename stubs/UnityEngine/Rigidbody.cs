// Stand-in for UnityEngine.Rigidbody (moves by velocity, forces, gravity and drag each fixed step) and the joints (state only).
namespace UnityEngine
{
	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public Vector3 angularVelocity;
		public float mass = 1f;
		public float drag;
		public float angularDrag = 0.05f;
		public bool useGravity = true;
		public bool isKinematic;
		public RigidbodyConstraints constraints;
		public float sleepVelocity = 0.14f;
		public float sleepAngularVelocity = 0.14f;
		private Vector3 m_v3Force;
		private Vector3 m_v3Torque;
		private bool m_bSleeping;

		public Vector3 position { get { return transform.position; } set { transform.position = value; } }

		private bool frozen(RigidbodyConstraints flag)
		{
			return (constraints & flag) != 0;
		}

		public void AddForce(Vector3 force)
		{
			AddForce(force, ForceMode.Force);
		}

		public void AddForce(Vector3 force, ForceMode mode)
		{
			m_bSleeping = false;
			float fMass = mass > 0f ? mass : 1f;
			// ForceMode.Acceleration falls into the last branch and is divided by the mass like
			// Force, whereas Unity applies an acceleration without the mass.
			if (mode == ForceMode.Impulse)
				velocity += force / fMass;
			else if (mode == ForceMode.VelocityChange)
				velocity += force;
			else
				m_v3Force += force;
		}

		// the inertia is taken as the mass
		public void AddTorque(Vector3 torque, ForceMode mode)
		{
			m_bSleeping = false;
			float fMass = mass > 0f ? mass : 1f;
			// As in AddForce, ForceMode.Acceleration is divided by the mass here, unlike Unity,
			// which ignores the mass for it.
			if (mode == ForceMode.Impulse)
				angularVelocity += torque / fMass;
			else if (mode == ForceMode.VelocityChange)
				angularVelocity += torque;
			else
				m_v3Torque += torque;
		}

		public void AddRelativeTorque(Vector3 torque)
		{
			AddTorque(transform.rotation * torque, ForceMode.Force);
		}

		/// <summary>
		/// This sets the position at once, even for a non-kinematic body, whereas Unity moves the
		/// body during the next physics step.
		/// </summary>
		public void MovePosition(Vector3 position)
		{
			transform.position = position;
		}

		public void Sleep()
		{
			m_bSleeping = true;
			velocity = Vector3.zero;
			angularVelocity = Vector3.zero;
		}

		public void WakeUp()
		{
			m_bSleeping = false;
		}

		public bool IsSleeping()
		{
			return m_bSleeping;
		}

		internal override void EngineFixedStep(float dt)
		{
			Vector3 v3Force = m_v3Force, v3Torque = m_v3Torque;
			m_v3Force = Vector3.zero;
			m_v3Torque = Vector3.zero;
			if (isKinematic || m_bSleeping)
				return;
			float fMass = mass > 0f ? mass : 1f;
			velocity += (v3Force / fMass + (useGravity ? Physics.gravity : Vector3.zero)) * dt;
			angularVelocity += v3Torque / fMass * dt;
			velocity *= Mathf.Clamp01(1f - drag * dt);
			angularVelocity *= Mathf.Clamp01(1f - angularDrag * dt);
			if (frozen(RigidbodyConstraints.FreezePositionX)) velocity.x = 0f;
			if (frozen(RigidbodyConstraints.FreezePositionY)) velocity.y = 0f;
			if (frozen(RigidbodyConstraints.FreezePositionZ)) velocity.z = 0f;
			if (frozen(RigidbodyConstraints.FreezeRotationX)) angularVelocity.x = 0f;
			if (frozen(RigidbodyConstraints.FreezeRotationY)) angularVelocity.y = 0f;
			if (frozen(RigidbodyConstraints.FreezeRotationZ)) angularVelocity.z = 0f;
			transform.position += velocity * dt;
			float fAngle = angularVelocity.magnitude;
			if (fAngle > 1e-6f)
				transform.rotation = Quaternion.AngleAxis(fAngle * dt * Mathf.Rad2Deg, angularVelocity / fAngle) * transform.rotation;
			if (velocity.magnitude < sleepVelocity && angularVelocity.magnitude < sleepAngularVelocity && v3Force == Vector3.zero && v3Torque == Vector3.zero && !useGravity)
				Sleep();
		}
	}

	public struct SoftJointLimit
	{
		public float limit;
		public float spring;
		public float damper;
		public float bounciness;
	}

	public class Joint : Component
	{
		public Rigidbody connectedBody;
		public Vector3 anchor;
		public float breakForce = float.PositiveInfinity;
	}

	public class FixedJoint : Joint
	{
	}

	public class ConfigurableJoint : Joint
	{
		public ConfigurableJointMotion xMotion = ConfigurableJointMotion.Free;
		public ConfigurableJointMotion yMotion = ConfigurableJointMotion.Free;
		public ConfigurableJointMotion zMotion = ConfigurableJointMotion.Free;
		public ConfigurableJointMotion angularXMotion = ConfigurableJointMotion.Free;
		public ConfigurableJointMotion angularYMotion = ConfigurableJointMotion.Free;
		public ConfigurableJointMotion angularZMotion = ConfigurableJointMotion.Free;
		public SoftJointLimit linearLimit;
		public SoftJointLimit lowAngularXLimit;
		public SoftJointLimit highAngularXLimit;
		public SoftJointLimit angularZLimit;
	}
}
