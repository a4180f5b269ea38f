using UnityEngine;
using Mono.Data.Sqlite;

namespace MailMethod
{
	/// <summary>
	/// Plain holder of public fields with no constructor or checks, so every field stays zero or
	/// null until a caller assigns it.
	/// </summary>
	public class Mail
	{
		public int mMail_SQ;							//편지번호.
		public string mMail_Type;						//편지종류
		public string mSend_Type;						//보낸 사람 종류. (단체, 1:1)
		public string mMail_Subject;					//편지 제목.
		public string mMail_Content;					//편지 내용.
		public int mGift_Crystal;						//선물 수정.
		public int mGift_Gold;							//선물 골드.
		public int mGift_Point;							//선물 포인트.
		public int mGift_HRO_SQ;						//선물 영웅.
		public string mSend_Mem_CD;						//보낸 회원 코드.
		public string mSend_Mem_Nnm;					//보낸 회원 닉네임.
		public int mSend_Mem_Exp_SQ;					//보낸 회원 익스코드.
		public int mLeader_HRO_SQ;						//리더 영웅 코드.
		public int mLeader_Curr_Lv;						//리더 현재 레벨.
		public int mLeader_Curr_Exp;					//리더 현재 경험치.
		public int mLeader_Max_Exp;						//리더 최대 경험치.
		public int mLeader_Curr_Skill_lv;				//리더 현재 스킬 레벨.
		public int mLeader_Curr_Cost;					//리더 현재 코스트.
		public int mLeader_Curr_HP;						//리더 체력.
		public int mLeader_Curr_ATK;					//리더 공격력.
		public int mLeader_Curr_Heal;					//리더 힐량.
		public int mLeader_Ad_HP;						//리더 추가 체력.
		public int mLeader_Ad_ATK;						//리더 추가 공격력.
		public int mLeader_Ad_Heal;						//리더 추가 힐량.
		/// <summary>
		/// Kept as raw text; nothing here parses it.
		/// </summary>
		public string mMailReceiveDTTM;					//편지 받은 날짜.
		/// <summary>
		/// Read state is kept as text rather than a bool, so compare it to the exact stored value.
		/// </summary>
		public string mMailRead;						//편지 읽었는지. _Y, _N

	}
}
