using UnityEngine;

/// <summary>
/// Slides a label wider than its frame left, then right, then back to start, pausing at each turn.
/// </summary>
public class ScrollingRect : MonoBehaviour
{
	// ===== 인스펙터(또는 코드)에서 바로 수정 가능한 값 =====
	[SerializeField] float scrollSpeed;      // 초당 스크롤 속도 (픽셀 단위)
	[SerializeField] float waitTime;          // 왕복 사이 대기 시간 (초 단위)
	// =====================================================

	Vector2 startPosition;   // contentRect 의 원래 anchoredPosition 저장
	float waitElapsed;        // 대기 상태일 때 흘러간 시간 (deltaTime 누적)
	bool movingRight;      // true  → 오른쪽 방향
	bool returning;      // true  → 다시 원래 위치까지 돌아오는 중
	RectTransform maskRect;       // 스크롤되는 배경 쪽 RectTransform
	[SerializeField] RectTransform contentRect; // 이동시킬 텍스트.너비를 구할 때 사용하기 위해 별도 변수로 저장.

	// 부모(mask)의 width - 15px
	float maskWidth    =>  maskRect.rect.width - 15f;
	float contentWidth                        =>  contentRect.rect.width;

	// ── Awake ──
	void Awake()
	{
		maskRect = GetComponent<RectTransform>();
		startPosition = contentRect.anchoredPosition;
	}

	/// <summary>
	/// Puts the label back at its start and begins with a pause; OnEnable calls this so every
	/// enable starts fresh.
	/// </summary>
	public void Reset()
	{
		waitElapsed = 0f;
		movingRight = false;
		isWaiting = true;
		returning = false;

		contentRect.anchoredPosition = startPosition;
	}

	bool isWaiting = true;  // 처음에는 대기(wait) 상태부터 시작

	bool needsScroll => contentWidth > maskWidth;

	void Update()
	{
		if (!needsScroll)
		{
			return;
		}

		// Bounds are centred on the start. Example: text 300, frame 200 gives ±50 around
		// startPosition.x.
		float halfRange = (contentWidth - maskWidth) / 2f;
		float lowBound = startPosition.x - halfRange;
		float highBound = startPosition.x + halfRange;

		// ── A. 대기(wait) 상태일 때 ──
		if (isWaiting)
		{
			// 대기 시간(waitTime) 이상 흐르면 이동(move) 상태로 전환
			if (waitElapsed >= waitTime)
			{
				isWaiting = false;                 // move 상태로 바꿈
				waitElapsed = 0f;           // 대기 시간 리셋
			}
			else
			{
				// 아직 대기 중 → waitElapsed 에 경과 시간 누적
				waitElapsed += Time.deltaTime;
			}
			// 대기 상태일 때는 이하 이동 로직을 실행하지 않음
			return;
		}

		// ── B. 이동(move) 상태: X축만 이동 ──
		float x = contentRect.anchoredPosition.x;

		// 1) 방향에 따라 X 값 갱신
		if (movingRight)
		{
			// 오른쪽 방향 → X 증가
			x += scrollSpeed * Time.deltaTime;
		}
		else
		{
			// 왼쪽 방향 → X 감소
			x -= scrollSpeed * Time.deltaTime;
		}

		// 2) 계산한 위치를 contentRect에 반영
		contentRect.anchoredPosition = new Vector2(x, startPosition.y);

		// ── C. “복귀 중” 플래그가 true인 경우: 원래 위치에 도달하면 바로 다시 시작 상태로 ──
		if (returning)
		{
			// 원래 위치(startAnchoredPosition.x) 이하로 돌아오면 → wait 상태부터 시작
			if (contentRect.anchoredPosition.x <= startPosition.x)
			{
				returning = false;
				isWaiting = true;
			}
			// 복귀 중일 때는 경계 체크 로직으로 넘어가지 않음
			return;
		}

		// ── D. 복귀 중이 아닌데, “lower bound”를 넘어가면 오른쪽 방향으로 바꾸고 대기 ──
		if (!movingRight && contentRect.anchoredPosition.x <= lowBound)
		{
			// Left bound 넘어섬 → 이제 오른쪽으로 다시 돌아오는 중
			movingRight = true;
			isWaiting = true;
			return;
		}

		// ── E. 복귀 중이 아니고, “upper bound”를 초과했을 때 ──
		if (contentRect.anchoredPosition.x >= highBound)
		{
			// Right bound 넘어섬 → 오른쪽 끝까지 도달했으므로 복귀 모드로 전환
			returning = true;
			movingRight = false;
			isWaiting = true;
		}
	}

	// ── OnEnable() (필요 시 Reset 호출) ──
	void OnEnable()
	{
		Reset();
	}
}
