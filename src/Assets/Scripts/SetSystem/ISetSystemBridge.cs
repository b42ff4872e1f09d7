/// <summary>
/// 配置オブジェクトのワーク値を受け取るスクリプト (プレハブの最初のMonoBehaviour)
/// </summary>
public interface ISetSystemBridge {
	/// <summary>
	/// Six int, six float and three string work slots, each readable and writable, through which
	/// the placed object's work values are handed over.
	/// </summary>
	int WorkInt1 { get; set; }
	int WorkInt2 { get; set; }
	int WorkInt3 { get; set; }
	int WorkInt4 { get; set; }
	int WorkInt5 { get; set; }
	int WorkInt6 { get; set; }
	float WorkFloat1 { get; set; }
	float WorkFloat2 { get; set; }
	float WorkFloat3 { get; set; }
	float WorkFloat4 { get; set; }
	float WorkFloat5 { get; set; }
	float WorkFloat6 { get; set; }
	string WorkString1 { get; set; }
	string WorkString2 { get; set; }
	string WorkString3 { get; set; }
}
