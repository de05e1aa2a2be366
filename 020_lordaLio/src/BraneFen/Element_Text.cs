using System;
using System.Collections;
using lordaLio.Geometry;
using lordaLio.Collections;



namespace lordaLio.BraneFen
{
		/// <summary>
        /// This class represents 2D text elements that belong to the 
		/// Production model.
		/// </summary>
		/// <remarks>
		/// The map of <c>ElementText</c> defines members of an <see cref="Element"/> and has
		/// the same name as this class: <c>ElementText</c>. The map has to be attached to the
		/// <see cref="Element"/> as a sub-map.
		/// 
		/// ELEMENTTEXTS[Map]
		/// 	ELEMTEXT_
		/// 		PTORG[Vector3d]
		/// 		PT1[Point3d]
		/// 		PT2[Point3d]
		/// 		VECDIR[Vector3d]
		/// 		DH[Double]
		/// 		TEXT[String]
		/// 		CODE[String]
		/// 		SUBCODE[String]
		/// 		ZONEINDEX[Integer]
		/// 		AUTOERASE[Integer]
		/// 		INDEXREF[Integer]
		/// 		IDREF[String]
		/// </remarks>
		public class ElementText : ITransformable, ICloneable
		{
				/// <summary>
				/// Points and direction start as Invalid and the zone as -1 until they are set;
				/// texts are created only inside this library.
				/// </summary>
				internal ElementText()
				{
						Code = string.Empty;
						SubCode = string.Empty;
						Text = string.Empty;
						ZoneIndex = -1;
						origin = Point3d.Invalid;
						point1 = Point3d.Invalid;
						point2 = Point3d.Invalid;
						direction = Vector3d.Invalid;
						IndexRef = 0;
						Height = 0;
						AutoErase = true;
				}
				
                #region Members
				private Entity idReference;
				private Element element;
				private Point3d origin;
				private Point3d point1;
				private Point3d point2;
				private Vector3d direction;
                #endregion

				/// <summary>
				/// <para>The <c>Element</c> this <c>ElementText</c> belongs to.</para>
				/// <para>Internal setter.</para>
				/// </summary>
				public Element Element
				{
						get { return element; }
						internal set { element = value; }
				}

				// ## MAP PARAMETERS

				/// <summary>
				/// Origin of the <c>ElementText</c>.
				/// </summary>
				public Point3d Origin
				{
						get { return origin; }
						set { origin = value; }
				}

				/// <summary>
				/// First point of the orientation line of the <c>ElementText</c>.
				/// </summary>
				public Point3d Point1
				{
						get { return point1; }
						set { point1 = value; }
				}

				/// <summary>
				/// Second point of the orientation line of the <c>ElementText</c>.
				/// </summary>
				public Point3d Point2
				{
						get { return point2; }
						set { point2 = value; }
				}

				/// <summary>
				/// Direction of the <c>ElementText</c>.
				/// Vertical means up-down, positively from bottom to top.
				/// </summary>
				public Vector3d Direction
				{
						get { return direction; }
						set { direction = value; }
				}

				/// <summary>
				/// Text that gets painted in this text element.
				/// </summary>
				public string Text { get; set; }

				/// <summary>
				/// Code property that defines the type of the text. If sub code is also used please refer
				/// to <see cref="ElementText.SubCode"/>.
				/// </summary>
				public string Code { get; set; }

				/// <summary>
				/// Together with the code it defines the type of the text.
				/// </summary>
				public string SubCode { get; set; }

				/// <summary>
				/// Painting/displaying height.
				/// </summary>
				public double Height { get; set; }

				/// <summary>
				/// Index of the element zone this text belongs to.
				/// <para>Default is -1.</para>
				/// </summary>
				public int ZoneIndex { get; set; }

				/// <summary>
				/// When yes, the <c>ElementText</c> gets erased when the <see cref="GenBeam"/> where it belongs to as an element is erased.
				/// </summary>
				public bool AutoErase { get; set; }
				
				/// <summary>
				/// This index references a <see cref="GenBeam"/> that gets posted the text.
				/// </summary>
				public int IndexRef { get; set; }

				/// <summary>
				/// <para>The target <see cref="Entity"/> that belongs to this text element.</para>
				/// </summary>
				public Entity IdRef {
					// A proxy reference is replaced by the owner's resolved entity the first time
					// it is read, and is cached from then on. If resolving returns null, the
					// reference becomes null.
					get {
						if (null != idReference) {
							if (idReference.IsProxy && null != idReference.Owner) {
								Entity resolved = idReference.Owner.ResolveEntity(idReference.Handle);
								idReference = resolved;
							}
						}
						return idReference;
					}
					set { idReference = value; }
				}

				#region Interface implementations

                /// <summary>
                /// Clone this object.
                /// </summary>
				public object Clone()
				{
					// The copy has no Element and no IdRef, so it belongs to no element and refers
					// to no target until they are set.
					return new ElementText() {
						Code = Code,
						SubCode = SubCode,
						Text = Text,
						ZoneIndex = ZoneIndex,
						origin = origin,
						point1 = point1,
						point2 = point2,
						direction = direction,
						IndexRef = IndexRef,
						Height = Height,
						AutoErase = AutoErase,
					};
				}

				/// <summary>
				/// Creates a map of this <c>ElementText</c>.
				/// </summary>
				/// <returns>A map of type <c>ElementText</c> representing members of this class.</returns>
				public HsbMap ToMap()
				{
					HsbMap map = new HsbMap(MapType.Object) {
                        { "PTORG",      Origin, TransformationType.Transformable },
                        { "PT1",        Point1, TransformationType.Transformable },
                        { "PT2",        Point2, TransformationType.Transformable },
						{ "VECDIR",     Direction, ScaleType.FixedSize },
						{ "DH",         Height, UnitType.Length },
						{ "TEXT",       Text, false },
						{ "CODE",       Code, false },
						{ "SUBCODE",    SubCode, false },
						{ "ZONEINDEX",  ZoneIndex },
						{ "AUTOERASE",  AutoErase ? 1 : 0 },
						{ "INDEXREF",   IndexRef },
					};
					// An empty string is written when there is no target, so IDREF is always
					// present in the map.
					string idRefString = string.Empty;
					if (null != IdRef) {
						idRefString = IdRef.Handle.HandlePath;
					}
					map.Add("IDREF", idRefString, true);
					map.Key = "ELEMTEXT";
					return map;
				}
                
                #region ITrandformable interface

				public void TransformBy(Vector3d vecTranslate) {
					point1.TransformBy(vecTranslate);
					point2.TransformBy(vecTranslate);
					// The direction vector is given the same translation as the points.
					direction.TransformBy(vecTranslate);
					origin.TransformBy(vecTranslate);
				}

				public void TransformBy(CoordSys csTrans) {
					point1.TransformBy(csTrans);
					point2.TransformBy(csTrans);
					direction.TransformBy(csTrans);
					origin.TransformBy(csTrans);
				}
                #endregion // ITrandformable interface
				#endregion // Interface implementations
		}
		
        /// <summary>
        /// Typed list of <see cref="ElementText"/>.
        /// </summary>
        public class ElementTextCollection : System.Collections.Generic.IList<ElementText>, ITransformable 
        {
            /// <summary>
            /// Adding or inserting a text sets its Element to this collection's owner, and removing
            /// it sets Element back to null.
            /// </summary>
            private Element element;
            private System.Collections.Generic.List<ElementText> internalList = new System.Collections.Generic.List<ElementText>();

            #region Construction
			internal ElementTextCollection(Element element)
			{
				this.element = element;
			}
            #endregion

            #region System.Collections.Generic.IList<ElementText> Members
            public int IndexOf(ElementText item)
            {
                return internalList.IndexOf(item);
            }

            public void Insert(int index, ElementText item)
            {
				item.Element = element;
                internalList.Insert(index, item);
            }

            public void RemoveAt(int index)
            {
                internalList[index].Element = null;
                internalList.RemoveAt(index);
            }

            public ElementText this[int index]
            {
                get
                {
                    return internalList[index];
                }
                set
                {
                    // The indexer setter neither sets the new text's Element nor clears the old
                    // one's, unlike Insert and Add.
                    internalList[index] = value;
                }
            }
            #endregion

            #region System.Collections.Generic.ICollection<ElementText> Members

            public void Add(ElementText item)
            {
                item.Element = element;
                internalList.Add(item);
            }

            public void Clear()
            {
				internalList.ForEach(t => t.Element = null);
                internalList.Clear();
            }

            public bool Contains(ElementText item)
            {
                return internalList.Contains(item);
            }

            public void CopyTo(ElementText[] array, int arrayIndex)
            {
                internalList.CopyTo(array, arrayIndex);
            }

            public int Count
            {
                get { return internalList.Count; }
            }

            public bool IsReadOnly
            {
                get { return false; }
            }

            public bool Remove(ElementText item)
            {
                // Element is cleared even when the item is not in the list and Remove returns
                // false.
                item.Element = null;
                return internalList.Remove(item);
            }
            #endregion

            #region System.Collections.Generic.IEnumerable<ElementText> Members

            public System.Collections.Generic.IEnumerator<ElementText> GetEnumerator()
            {
                return internalList.GetEnumerator();
            }
            #endregion

            #region System.Collections.IEnumerable Members

            System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
            {
                return internalList.GetEnumerator();
            }

			public void TransformBy(Vector3d vecTranslate) {
				internalList.ForEach(t => t.TransformBy(vecTranslate));
			}

			public void TransformBy(CoordSys csTrans) {
				internalList.ForEach(t => t.TransformBy(csTrans));
			}
            #endregion
        }
}
